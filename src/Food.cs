/*
 * Shows a food item's index on its child text label and returns the item to the pool once it falls
 * behind the snake's final position.
 */
using UnityEngine;
using UnityEngine.UI;

public class Food : MonoBehaviour
{
    public int index = 0;
    [HideInInspector]
    public Sprite theSprite;
    private void Start()
    {
        transform.GetChild(0).GetChild(0).GetComponent<Text>().text = index+"";
    }
    /// <summary>
    /// Call after changing index on a reused item, because Start runs only once per object.
    /// </summary>
    public void GetText()
    {
        transform.GetChild(0).GetChild(0).GetComponent<Text>().text = index + "";
    }
    private void Update()
    {
        if(transform.position.y + Singleton<ObjectGenerator>.Instance.y_ObssetBox * 5 <= Singleton<Snake>.Instance.positionFinal.transform.position.y + Singleton<Snake>.Instance.sizeY)
        {
            Singleton<ObjectPools>.Instance.Deactivate(gameObject);
        }
    }
}
