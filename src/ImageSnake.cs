/*
 * Sits on each shop entry; GetSnake shows Select when the snake is owned (index 1 always counts as
 * owned) and Buy otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageSnake : MonoBehaviour {

    public Image imageXoay;
    public Snake snake;

    public void GetSnake()
    {
        if (snake.indexSnake == 1 || (PlayerPrefs.HasKey("Snake" + snake.indexSnake) && PlayerPrefs.GetInt("Snake" + snake.indexSnake) == 1))
        {
            GameMenu.Instance.GetButtonSelectSnake();
        }
        else
        {
            GameMenu.Instance.GetButtonBuySnake();
        }
    }
}
