using UnityEngine;

/// <summary>
/// Makes the map ahead of the snake from the pools: rows of five boxes, and food, stars and items
/// in the gaps between them. After a black hole the rows are black-hole walls until the next one.
/// </summary>
public class ObjectGenerator : Singleton<ObjectGenerator>
{
    [SerializeField]
    private StyleBoxFull styleBoxFull;
    // From one row to the next, and how far above the snake the map is made.
    [SerializeField]
    private float distanceRow;
    [SerializeField]
    private float distanceAhead;
    [HideInInspector]
    public int indextBackHole;
    [HideInInspector]
    public int indextGeneratorBackHole;
    [HideInInspector]
    public bool checkBlackHole;
    // Climbed inside black-hole maps; the speed bands leave it out.
    [HideInInspector]
    public float numberSnakeBlackHoleDistance;
    private float positionBlackHoleStart;
    private float positionNextRow;
    // Pool indices: 0 row, 4 food, 5 stars, 6 magnet, 7 bomb, 10 rocket item, 11 power, 21 black hole.
    private int[] indexItems = { 6, 7, 10, 11 };
    private int[] indexMap = { 0, 4, 5, 6, 7, 10, 11, 21 };

    public float y_ObssetBox
    {
        get { return styleBoxFull.y_ObssetBox; }
    }

    void Start()
    {
        indextGeneratorBackHole = Random.Range(3, 6);
        positionNextRow = Singleton<Snake>.Instance.transform.position.y + distanceRow;
    }

    void Update()
    {
        while (positionNextRow < Singleton<Snake>.Instance.transform.position.y + distanceAhead)
        {
            StyleBoxFull row = Singleton<ObjectPools>.Instance.GetPooledObject(0, new Vector3(0, positionNextRow, 0), Quaternion.identity).GetComponent<StyleBoxFull>();
            row.Reset();
            if (checkBlackHole)
            {
                row.GeneratorStyleFull_BlackHole();
            }
            else
            {
                row.GeneratorBox_Style();
            }
            GeneratorItems(positionNextRow + distanceRow / 2);
            positionNextRow += distanceRow;
        }
    }

    // One food in the gap above a row, a star one time in two, an item one time in five.
    void GeneratorItems(float y)
    {
        Food food = Singleton<ObjectPools>.Instance.GetPooledObject(4, GetPositionColumn(y), Quaternion.identity).GetComponent<Food>();
        food.index = Random.Range(1, 6);
        food.GetText();
        if (Random.Range(0, 2) == 0)
        {
            Singleton<ObjectPools>.Instance.GetPooledObject(5, GetPositionColumn(y + distanceRow / 4), Quaternion.identity).GetComponent<Stars>().Reset();
        }
        if (Random.Range(0, 5) == 0)
        {
            Singleton<ObjectPools>.Instance.GetPooledObject(indexItems[Random.Range(0, indexItems.Length)], GetPositionColumn(y - distanceRow / 4), Quaternion.identity);
        }
    }

    Vector3 GetPositionColumn(float y)
    {
        return new Vector3((Random.Range(0, 5) - 2) * styleBoxFull.x_ObssetBox, y, 0);
    }

    public void GeneratorMapBlackHole()
    {
        positionBlackHoleStart = Singleton<Snake>.Instance.transform.position.y;
        ClearMapAhead();
    }

    public void BackMapDefault()
    {
        numberSnakeBlackHoleDistance += Singleton<Snake>.Instance.transform.position.y - positionBlackHoleStart;
        ClearMapAhead();
    }

    // The map above the snake goes back to the pools; Update makes the new one from a row ahead.
    void ClearMapAhead()
    {
        float y = Singleton<Snake>.Instance.transform.position.y;
        foreach (int index in indexMap)
        {
            Singleton<ObjectPools>.Instance.DeactivateAbove(index, y);
        }
        positionNextRow = y + distanceRow;
    }
}
