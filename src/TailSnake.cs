/*
 * A snake tail segment that, on start, takes the tail sprite from the Snake held by LevelGame when
 * a LevelGame exists; otherwise it keeps the sprite it already has.
 */
using UnityEngine;

public class TailSnake : MonoBehaviour
{
    public float speed;
    public GameObject tailTargetObject;
    Vector3 positionTailTarget;
    [SerializeField]
    Transform tranformAfter;
    // Use this for initialization
    void Start()
    {
        if (FindObjectOfType<LevelGame>() != null)
        {
            GetComponent<SpriteRenderer>().sprite = Singleton<LevelGame>.Instance.snake.spriteTailSnake;
        }
    }
}
