/*
 * Each frame, pools the object once its y plus five y_ObssetBox drops to the snake's positionFinal
 * y plus sizeY or lower.
 */
using UnityEngine;

public class DeactivateBecame : MonoBehaviour
{
    private void Update()
    {
        if (transform.position.y + Singleton<ObjectGenerator>.Instance.y_ObssetBox * 5 <= Singleton<Snake>.Instance.positionFinal.transform.position.y + Singleton<Snake>.Instance.sizeY)
        {
            Singleton<ObjectPools>.Instance.Deactivate(gameObject);
        }
    }
}
