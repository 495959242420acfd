/*
 * Same snapping list as Scrollview, for in-app purchase packs. Entries scale by distance from
 * centerObject, and the nearest one, or the one set by GoToButton, is eased to the center while no
 * drag runs. MessageSung copies the centered entry's ImageBuyInApp label into
 * GameMenu.textBuyInApp, which GameMenu.BuyInApp passes to the purchase call.
 */
using UnityEngine;




public class ScrollviewInApp : Singleton<ScrollviewInApp>
{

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
                    // Scale falls from 1 at the center to 0.5 at one spacing away; e.g. spacing
                    // 200 and distance 50 give 0.875.
                    float scaleBtn = 1f - Mathf.Abs(centerObject.transform.position.x - bttn[i].transform.position.x) * 0.5f / bttnDistance1;
                    bttn[i].transform.localScale = new Vector3(scaleBtn, scaleBtn, bttn[i].transform.localScale.z);
                }
            }

            arrDistances[i] = Mathf.Abs(transform.position.x - bttn[i].transform.position.x);
        }

        if (!targetNearestButton)
        {
            // When distances tie, the loop below keeps the last matching index.
            float minDistance = Mathf.Min(arrDistances);

            for (int a = 0; a < bttn.Length; a++)
            {
                if (minDistance == arrDistances[a])
                    minButtonNum = a;
            }
        }

        if (!dragging)
        {
            // Entry i is centered at panel x = -i × spacing; e.g. spacing 250 and entry 1 give
            // -250.
            LertToBttn(minButtonNum * -bttnDistance);
            MessageSung(minButtonNum);
        }
    }
    void LertToBttn(int position)
    {
        float newX;

        // Eases over roughly ten frames, then snaps once within 10 units.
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
    /// Pauses the nearest-entry search until the next StartDrag.
    /// </summary>
    public void GoToButton(int buttonIndex)
    {
        targetNearestButton = true;
        minButtonNum = buttonIndex;
    }
    private void MessageSung(int bttnIndex)
    {
        ImageBuyInApp imageBuyInApp = bttn[bttnIndex].GetComponent<ImageBuyInApp>();
        GameMenu.Instance.textBuyInApp.text = imageBuyInApp.textBuyInApp;
    }
}
