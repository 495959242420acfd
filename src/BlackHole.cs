/*
 * Pools the object once off-screen and makes its collider solid again.
 */
using UnityEngine;

public class BlackHole : MonoBehaviour
{
    private void OnBecameInvisible()
    {
        Singleton<ObjectPools>.Instance.Deactivate(gameObject);
        gameObject.GetComponent<BoxCollider2D>().isTrigger = false;
    }
}
