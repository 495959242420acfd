/*
 * Snaps a horizontal shop list of snakes to one entry at a time. Each frame it scales entries by
 * their distance from centerObject and finds the entry nearest this object, unless GoToButton
 * fixed one. When no drag runs, it eases the panel toward that entry and publishes it through
 * MessageSung, which makes it the current snake in LevelGame and GameMenu and lets its ImageSnake
 * choose Buy or Select. StartDrag and EndDrag must be wired to drag events, since dragging pauses
 * the snapping.
 */
using UnityEngine;


public class Scrollview : Singleton<Scrollview> {

    [SerializeField]
    private RectTransform panel;
    [SerializeField]
    private GameObject[] bttn;
    [SerializeField]
    private RectTransform centerObject;

    private float[] arrDistances;
    private bool dragging;
    private bool messageShend;
    private bool targetNearestButton = false;
    private int bttnDistance;
    private int bttnDistance1;
    [HideInInspector]
    public int minButtonNum;
    private float velocity = 0;
    private float lerpSpeed = 10f;

    private void Start()
    {
        arrDistances = new float[bttn.Length];

        // Spacing of the first two entries, in anchored units for panel offsets and world units
        // for distance tests; at least two entries are needed.
        bttnDistance = (int)Mathf.Abs(bttn[1].GetComponent<RectTransform>().anchoredPosition.x - bttn[0].GetComponent<RectTransform>().anchoredPosition.x);
        bttnDistance1 = (int)Mathf.Abs(bttn[1].transform.position.x - bttn[0].transform.position.x);
        panel.anchoredPosition = centerObject.anchoredPosition;
        MessageSung(0);
    }
    void Update()
    {
        for (int i = 0; i < bttn.Length; i++)
        {
            if (Mathf.Abs(centerObject.transform.position.x - bttn[i].transform.position.x) <= bttnDistance1)
            {
                if ((centerObject.transform.position.x - bttn[i].transform.position.x) == 0)
                {
                    bttn[i].transform.localScale = new Vector3(1f, 1f, bttn[i].transform.localScale.z);
                }
                else
                {
                    // Scale falls linearly from 1 at the center to 0.5 at one spacing away; e.g.
                    // spacing 200 and distance 100 give 0.75. Entries farther out keep their last
                    // scale.
                    float scaleBtn = 1f - Mathf.Abs(centerObject.transform.position.x - bttn[i].transform.position.x) * 0.5f / bttnDistance1;
                    bttn[i].transform.localScale = new Vector3(scaleBtn, scaleBtn, bttn[i].transform.localScale.z);
                }
            }

            if (Mathf.Abs(centerObject.transform.position.x - bttn[i].transform.position.x) > 5)
            {
                ImageSnake imageSnake = bttn[i].GetComponent<ImageSnake>();
                imageSnake.imageXoay.gameObject.SetActive(false);
            }
            arrDistances[i] = Mathf.Abs(transform.position.x - bttn[i].transform.position.x);
        }

        if (!targetNearestButton)
        {
            float minDistance = Mathf.Min(arrDistances);

            for (int a = 0; a < bttn.Length; a++)
            {
                // On equal distances the last matching index wins.
                if (minDistance == arrDistances[a])
                    minButtonNum = a;
            }
        }

        if (!dragging)
        {
            // Entry i is centered when the panel sits at -i × spacing; e.g. spacing 300 and entry
            // 2 give -600.
            LertToBttn(minButtonNum * -bttnDistance);
            MessageSung(minButtonNum);
        }
    }
    void LertToBttn(int position)
    {
        float newX;

        // Smooth time is ten frames' worth of deltaTime; the snap within 10 units lets the panel
        // settle exactly.
        newX = Mathf.SmoothDamp(panel.anchoredPosition.x, position, ref velocity, Time.deltaTime * lerpSpeed);
        if (Mathf.Abs(newX - position) <= 10)
        {
            newX = position;
        }

        if ((Mathf.Abs(newX) >= Mathf.Abs(position) - 30) && (Mathf.Abs(newX) <= Mathf.Abs(position) + 30) && !messageShend)
        {
            messageShend = true;
        }

        Vector2 newPosition = new Vector2(newX, panel.anchoredPosition.y);

        panel.anchoredPosition = newPosition;
    }

    public void StartDrag()
    {
        messageShend = false;
        dragging = true;
        targetNearestButton = false;
    }
    public void EndDrag()
    {
        dragging = false;
    }
    /// <summary>
    /// Pauses the nearest-entry search until the next StartDrag, so the panel glides to
    /// buttonIndex.
    /// </summary>
    public void GoToButton(int buttonIndex)
    {
        targetNearestButton = true;
        minButtonNum = buttonIndex;
    }
    private void MessageSung(int bttnIndex)
    {
        ImageSnake imageSnake = bttn[bttnIndex].GetComponent<ImageSnake>();
        Snake snake = imageSnake.snake;
        imageSnake.imageXoay.gameObject.SetActive(true);
        LevelGame.Instance.snake = snake;
        GameMenu.Instance.snake = snake;
        imageSnake.GetSnake();
    }
}
