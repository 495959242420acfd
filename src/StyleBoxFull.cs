/*
 * Controls a row whose first five children are boxes with numbers. Update deactivates the row once
 * it has dropped far enough relative to the Snake, and Reset reactivates hidden children so a
 * reused row has all its boxes again. GeneratorBox_Style gives the boxes random values scaled to
 * the snake's length and, on a counter kept in ObjectGenerator, swaps one box for pooled object
 * 21. GeneratorStyleFull_BlackHole always does that swap and sets the other four boxes to 100.
 * GetParamBox writes each value into a box's BoxController and label.
 */
using System.Collections.Generic;
using UnityEngine;

public class StyleBoxFull : MonoBehaviour
{
    [SerializeField]
    GameObject[] arrBox;
    public float y_ObssetBox
    {
        // Uses the first box's sprite bounds as the size for every box in the row.
        get { return arrBox[0].GetComponent<SpriteRenderer>().bounds.size.y; }
    }
    public float x_ObssetBox
    {
        get { return arrBox[0].GetComponent<SpriteRenderer>().bounds.size.x; }
    }
    void Update()
    {
        // Update does nothing until a Snake singleton exists.
        if (Singleton<Snake>.getInstance() == null)
        {
            return;
        }
        // The row is turned off once its position plus five box heights is at or below the snake's
        // final position plus sizeY.
        if (transform.position.y + y_ObssetBox * 5 <= Singleton<Snake>.Instance.positionFinal.transform.position.y + Singleton<Snake>.Instance.sizeY)
        {
            gameObject.SetActive(false);
        }
    }
    public void Reset()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeInHierarchy)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }
    public void GeneratorBox_Style()
    {
        // Holds the box indexes still to fill; each use removes one so no box gets two values.
        List<int> list = new List<int> { 0, 1, 2, 3, 4 };
        Singleton<ObjectGenerator>.Instance.indextBackHole++;
        // Every call advances the counter. When it hits the target, one random box is replaced by
        // pooled object 21 and a new target of 3, 4 or 5 is drawn, because the int Random.Range
        // excludes its upper bound.
        if (Singleton<ObjectGenerator>.Instance.indextBackHole == Singleton<ObjectGenerator>.Instance.indextGeneratorBackHole)
        {
            Singleton<ObjectGenerator>.Instance.indextGeneratorBackHole = Random.Range(3, 6);
            Singleton<ObjectGenerator>.Instance.indextBackHole = 0;
            int index = Random.Range(0, list.Count);
            Singleton<ObjectPools>.Instance.GetPooledObject(21, transform.GetChild(list[index]).transform.position, Quaternion.identity);
            Singleton<ObjectPools>.Instance.Deactivate(transform.GetChild(list[index]).gameObject);
            list.RemoveAt(index);
        }
        int indexBox = Random.Range(0, list.Count);
        // For a snake of 14 parts, 14/2+1 = 8 > 5, so this box gets 8..13, below the length. For 6
        // parts, 6/2+1 = 4, so it gets 1..5.
        if ((Singleton<Snake>.Instance.listGameObject.Count / 2) + 1 > 5)
        {
            GetParamBox(list[indexBox], (Singleton<Snake>.Instance.listGameObject.Count / 2) + 1, Singleton<Snake>.Instance.listGameObject.Count);
        }
        else GetParamBox(list[indexBox], 1, Singleton<Snake>.Instance.listGameObject.Count);

        list.Remove(list[indexBox]);
        int indexBox1 = Random.Range(0, list.Count);
        // A second box gets a value from the snake's length up to length + 29, such as 14..43 for
        // 14 parts.
        GetParamBox(list[indexBox1], Singleton<Snake>.Instance.listGameObject.Count, Singleton<Snake>.Instance.listGameObject.Count + 30);
        list.Remove(list[indexBox1]);
        // The remaining boxes use the same lower bound as the first box and the wide upper bound
        // of length + 29.
        for (int i = 0; i < list.Count; i++)
        {
            if ((Singleton<Snake>.Instance.listGameObject.Count / 2) + 1 > 5)
            {
                GetParamBox(list[i], (Singleton<Snake>.Instance.listGameObject.Count / 2) + 1, Singleton<Snake>.Instance.listGameObject.Count + 30);
            }
            else GetParamBox(list[i], 1, Singleton<Snake>.Instance.listGameObject.Count + 30);
        }
    }
    public void GeneratorStyleFull_BlackHole()
    {
        List<int> list = new List<int> { 0, 1, 2, 3, 4 };
        int index = Random.Range(0, list.Count);
        Singleton<ObjectPools>.Instance.GetPooledObject(21, transform.GetChild(list[index]).transform.position, Quaternion.identity);
        Singleton<ObjectPools>.Instance.Deactivate(transform.GetChild(list[index]).gameObject);
        list.RemoveAt(index);
        for (int i = 0; i < list.Count; i++)
        {
            // The upper bound 101 is exclusive, so these four boxes always get 100.
            GetParamBox(list[i], 100, 101);
        }
    }
    void GetParamBox(int index, int numberMin, int numberMax)
    {
        transform.GetChild(index).GetComponent<BoxController>().indextDefault = Random.Range(numberMin, numberMax);
        // indext starts equal to indextDefault, and the sprite is chosen only after both are set.
        transform.GetChild(index).GetComponent<BoxController>().indext = transform.GetChild(index).GetComponent<BoxController>().indextDefault;
        transform.GetChild(index).GetComponent<BoxController>().GetTheSprite();
        // The label is the Text on the box's first child's first child, so the box prefab must
        // keep that hierarchy.
        transform.GetChild(index).GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = transform.GetChild(index).GetComponent<BoxController>().indext.ToString();
    }
}
