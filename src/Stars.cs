/*
 * Star pickup that homes in on the snake once the magnet is on and the snake is within three units
 * vertically, and returns to the pool when left behind.
 */
using UnityEngine;

public class Stars : MonoBehaviour
{
    private float speed = 15f;
    private bool checkMovingSnake = false;
    private void Update()
    {
        if (Singleton<Snake>.Instance.stateSnake != StateSnake.Alive)
        {
            return;
        }

        if (Singleton<Snake>.Instance.isMagnet)
        {
            if(Mathf.Abs(transform.position.y - Singleton<Snake>.Instance.transform.position.y) <= 3)
            {
                checkMovingSnake = true;
            }
        }
        if (checkMovingSnake)
        {
            // The lerp factor is speed times deltaTime, so at 60 fps about a quarter of the
            // remaining gap is closed each frame.
            transform.position = Vector3.Lerp(transform.position, Singleton<Snake>.Instance.transform.position, speed * Time.deltaTime);
        }

        if (transform.position.y + Singleton<ObjectGenerator>.Instance.y_ObssetBox * 5 <= Singleton<Snake>.Instance.positionFinal.transform.position.y + Singleton<Snake>.Instance.sizeY)
        {
            Singleton<ObjectPools>.Instance.Deactivate(gameObject);
        }
    }
    /// <summary>
    /// Clears homing, which otherwise stays on once started, so a reused star waits for the magnet
    /// again.
    /// </summary>
    public void Reset()
    {
        checkMovingSnake = false;
    }
}
