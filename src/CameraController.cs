/*
 * Keeps the camera four units above the living snake, following only vertically, with x and z
 * fixed.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    private void LateUpdate()
    {
        if (Singleton<Snake>.Instance.stateSnake != StateSnake.Alive)
        {
            return;
        }

        transform.position = new Vector3(transform.position.x, Singleton<Snake>.Instance.transform.position.y + 4, transform.position.z);
    }
}
