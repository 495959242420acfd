/*
 * Runs the player's snake, which climbs upward at a variable speed, is steered sideways by touch
 * drag, and drags a trail of pooled tail segments behind it. FixedUpdate moves the head and
 * records its path as corner points in listVt3, with the newest first. Update then calls
 * DrawAllSnake, which walks that path and places each segment y_Offset apart, rounding the corners
 * with interpolated points. Box contact is found by an upward raycast in HitBox, which stops the
 * snake and uses up one tail segment per interval. Triggers add segments or start power-ups, and
 * Update counts down their timers and the button cooldowns. When no segments remain the game ends,
 * and the scene returns to the menu after a delay; state is shared through the ObjectGenerator,
 * GameManager, ObjectPools and AudioManager singletons.
 */
using System;
using EventFramework;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine.Unity;

public class Snake : Singleton<Snake>
{
    [SerializeField]
    private StyleSnake style;
    /// <summary>
    /// Only Alive lets the triggers, FixedUpdate and most of Update act; Update switches it to
    /// Death once the tail list is empty.
    /// </summary>
    [HideInInspector]
    public StateSnake stateSnake;
    /// <summary>
    /// Distance between consecutive tail segments along the path; also the vertical offset for
    /// rockets and effects spawned above positionFinal, and the basis for merging close path
    /// corners.
    /// </summary>
    public float y_Offset;
    /// <summary>
    /// Head point whose position starts the recorded path and is the origin of the box raycast.
    /// </summary>
    public Transform positionFinal;
    /// <summary>
    /// Tail segments taken from pool 18; the count is shown on the head label and acts as the life
    /// total, since HitBox removes the last one per box hit and zero triggers game over.
    /// </summary>
    public List<GameObject> listGameObject = new List<GameObject>();
    [HideInInspector]
    public float sizeY;
    /// <summary>
    /// Set on a press that is not over UI and cleared on release; horizontal steering in
    /// FixedUpdate runs only while it is true.
    /// </summary>
    private bool isMoving;
    /// <summary>
    /// Current upward speed: 0 while pressed against a box, speedDefault * speedPower while power
    /// is active, otherwise speedDefault.
    /// </summary>
    private float speed;
    [SerializeField]
    private float speedDefault;
    /// <summary>
    /// Path corner points with the newest at index 0; DrawAllSnake lays the tail along them and
    /// trims the points no segment reaches.
    /// </summary>
    private List<Vector3> listVt3 = new List<Vector3>();
    private int mCount;
    /// <summary>
    /// World-space horizontal gap between the snake and the finger, captured at touch start, so the
    /// snake keeps that gap instead of jumping under the finger.
    /// </summary>
    private float deltaPosition;
    [SerializeField]
    private float speedX;
    private Vector3 positionMovingStart = Vector3.zero;
    [SerializeField]
    private float deltaTimeSubtractIndext;
    /// <summary>
    /// Time of the last tail removal; starting at -10 lets the first box hit remove a segment at
    /// once whenever the interval is under ten seconds.
    /// </summary>
    float timeCurrent = -10;

    private Rigidbody2D theRigibody2d;
    [HideInInspector]
    public bool isMagnet;
    /// <summary>
    /// Magnet lasts 5 seconds; Update clears isMagnet when this reaches zero.
    /// </summary>
    private float timeMagnet;
    /// <summary>
    /// One-shot request: the next Update resets every box in listBecameGameObject and then clears
    /// this flag.
    /// </summary>
    public bool isBoomb;
    private bool isPower;
    /// <summary>
    /// Power lasts 6 seconds; while it runs, HitBox destroys a box outright instead of using up
    /// tail segments.
    /// </summary>
    private float timePower;
    /// <summary>
    /// Boxes filled by other code; a bomb resets all of them, and HitBox removes a box from it when
    /// its value reaches zero.
    /// </summary>
    public List<GameObject> listBecameGameObject;
    [SerializeField]
    private GameObject rocKet;
    private GameObject targetBox;
    private bool isGameOver;
    /// <summary>
    /// Counts down from timeDelayGameOverDefault after death and drives the game-over fill image
    /// and countdown text.
    /// </summary>
    private float timeDelayGameOver;
    private float timeDelayGameOverDefault = 5f;
    [SerializeField]
    private Sprite spritePower;
    public Sprite spriteTailSnake;
    public Sprite spriteTailSnakePower;
    public int starsSnake;
    public int indexSnake;
    public Image imageSnake;
    private SpriteRenderer theSpriteRenderer;
    private Sprite spriteDefault;
    /// <summary>
    /// The three button cooldowns are set to their defaults on use and count down in Update, where
    /// they also drive the button fill images.
    /// </summary>
    private float timeDelayRocket;
    private float timeDelayRocketDefault = 12f;
    private float timeDelayBoomb;
    private float timeDelayBoombDefault = 15f;
    private float timeDelayPower;
    private float timeDelayPowerDefault = 15f;
    /// <summary>
    /// Alternates at each speed band in GetSpeedSnake, so each band raises the speed only once.
    /// </summary>
    private bool isChangeSpeedSnake;
    private float speedPower = 1.5f;
    private AudioSource audioSource;

    // xử lý việc quẹo đầu xe qua lỗ đen
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "BlackHole")
        {
            // Each contact with a black hole flips the mode, so hits alternate between the
            // black-hole map and the default map.
            Singleton<ObjectGenerator>.Instance.checkBlackHole = !Singleton<ObjectGenerator>.Instance.checkBlackHole;
            if (Singleton<ObjectGenerator>.Instance.checkBlackHole)
            {
                Singleton<ObjectGenerator>.Instance.GeneratorMapBlackHole();
                Singleton<GameManager>.Instance.HideListImageButton();
            }
            else
            {
                Singleton<ObjectGenerator>.Instance.BackMapDefault();
                Singleton<GameManager>.Instance.GetTypeSnake();
            }
            // The path restarts from the head, so corners recorded before the map switch no longer
            // shape the tail.
            listVt3.Clear();
            listVt3.Add(positionFinal.position);
        }
    }
    // Xử lý ăn item
    private void OnTriggerEnter2D(Collider2D other)
    {
        // A dead snake ignores pickups.
        if (stateSnake != StateSnake.Alive)
            return;
        if (other.tag == "Food")
        {
            Play("EatItem");
            // The Food's index is the number of segments to add.
            AddTail(other.GetComponent<Food>().index);
            GetText();
            // A pooled effect is placed where the item was and its Spine animation is played once,
            // without looping.
            var item = Singleton<ObjectPools>.Instance.GetPooledObject(1, other.transform.position, Quaternion.identity);
            item.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);
            Singleton<ObjectPools>.Instance.Deactivate(other.gameObject);
        }
        if (other.tag == "Stars")
        {
            Play("EatItem");
            this.PostEvent(EventID.OnTriggerStars);
            other.GetComponent<Stars>().Reset();
            var item = Singleton<ObjectPools>.Instance.GetPooledObject(2, other.transform.position, Quaternion.identity);
            item.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);
            Singleton<ObjectPools>.Instance.Deactivate(other.gameObject);
        }

        if (other.tag == "Magnet")
        {
            Play("EatItem");
            isMagnet = true;
            timeMagnet = 5;
            var item = Singleton<ObjectPools>.Instance.GetPooledObject(1, other.transform.position, Quaternion.identity);
            item.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);
            Singleton<ObjectPools>.Instance.Deactivate(other.gameObject);
        }
        if (other.tag == "Boomb")
        {
            Play("EatItem");
            isBoomb = true;
            var item = Singleton<ObjectPools>.Instance.GetPooledObject(1, other.transform.position, Quaternion.identity);
            item.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);
            Singleton<ObjectPools>.Instance.Deactivate(other.gameObject);
        }
        if (other.tag == "RocketItem")
        {
            Play("EatItem");
            // A picked-up rocket spawns immediately and does not touch the rocket button cooldown.
            Instantiate(rocKet, positionFinal.position + new Vector3(0, y_Offset, 0), Quaternion.identity);
            Singleton<ObjectPools>.Instance.Deactivate(other.gameObject);
        }
        if (other.tag == "Power")
        {
            Play("EatItem");
            // Speed is raised only if power is not already running; the timer resets to 6 seconds
            // either way.
            if (timePower <= 0)
            {
                speed = speedDefault * speedPower;
            }
            isPower = true;
            timePower = 6f;
            Singleton<ObjectPools>.Instance.Deactivate(other.gameObject);
        }
    }

    void Start()
    {
        theSpriteRenderer = GetComponent<SpriteRenderer>();
        spriteDefault = theSpriteRenderer.sprite;
        // Reset clears the path and the timers before the listeners are registered and the first
        // segments are created.
        Reset();
        stateSnake = StateSnake.Alive;
        this.RegisterListener(EventID.OnClickRocket, (param) => ClickRocKet());
        this.RegisterListener(EventID.OnClickBoomb, (param) => ClickBoomb());
        this.RegisterListener(EventID.OnClickPower, (param) => ClickPower());
        sizeY = GetComponent<SpriteRenderer>().bounds.size.y / 2;

        theRigibody2d = GetComponent<Rigidbody2D>();
        // Runs for i = 1 and 2, so two segments are created; they wait off-screen at (100, 100,
        // -3) until DrawAllSnake moves them.
        for (int i = 1; i < 3; i++)
        {
            var item = Singleton<ObjectPools>.Instance.GetPooledObject(18, new Vector3(100f, 100f, -3f), transform.rotation);
            listGameObject.Add(item);
        }

        GetText();
        audioSource = GetComponent<AudioSource>();
    }
    /// <summary>
    /// Clears the lists and the inherited instance field, so a later scene starts with a new snake
    /// instead of this destroyed one.
    /// </summary>
    void OnDestroy()
    {
        listBecameGameObject.Clear();
        listGameObject.Clear();
        listVt3.Clear();
        instance = null;
    }
    private void FixedUpdate()
    {
        if (stateSnake != StateSnake.Alive)
            return;
        // Box contact is checked before moving, so a speed of 0 set there already applies to this
        // step.
        HitBox();

        bool checkHeader = false;
        // Inside FixedUpdate, Time.deltaTime equals the fixed step, so the climb rate is speed
        // units per second.
        transform.position += Vector3.up * Time.deltaTime * speed;
        if (isMoving)
        {
            // The right limit is the world x of the screen's right edge minus a 0.5 margin; the
            // left limit is the same value negated.
            if (Input.GetAxis("Mouse X") > 0 && transform.position.x < Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 1)).x - 0.5f)
            {
                checkHeader = true;
                MoVing(true);
            }
            if (Input.GetAxis("Mouse X") < 0 && transform.position.x >= -(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 1)).x - 0.5f))
            {
                checkHeader = true;
                MoVing(false);
            }
            // With no horizontal pointer motion the finger offset is re-captured, so the next drag
            // continues from the snake's current position.
            if (Input.GetAxis("Mouse X") == 0)
            {
                positionMovingStart = transform.position;
                if (Input.touchCount > 0)
                {
                    deltaPosition = transform.position.x - Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).x;
                }
            }
        }

        // checkHeader tells the path update whether the snake was steered sideways during this
        // step.
        UpdateListPositionHeader(checkHeader);
    }
    void Update()
    {
        if (isGameOver)
        {
            // Stores the score as the new best when it beats the saved "HightScore" or when no
            // best exists yet, then submits it to the leaderboard.
            if((PlayerPrefs.HasKey("HightScore") && Singleton<GameManager>.Instance.score > PlayerPrefs.GetInt("HightScore")) || (!PlayerPrefs.HasKey("HightScore")))
            {
                PlayerPrefs.SetInt("HightScore", Singleton<GameManager>.Instance.score);
                GameHelper.SumitScore(PlayerPrefs.GetInt("HightScore"), Config.LEADER_ID);
            }
            // The countdown pauses while a reward video is running; once it reaches zero the menu
            // scene loads.
            if (timeDelayGameOver > 0 && !Singleton<GameManager>.Instance.isRewardBaseVideo)
            {
                timeDelayGameOver -= Time.deltaTime;
                Singleton<GameManager>.Instance.panelGameOver.SetActive(true);
                Singleton<GameManager>.Instance.imageDelayBackMenu.fillAmount = timeDelayGameOver / timeDelayGameOverDefault;
                // Because the factor 5 equals the default delay, the text shows the remaining
                // seconds rounded up, e.g. 3.2 s shows "4".
                Singleton<GameManager>.Instance.textDelayBackMenu.text = Mathf.CeilToInt(timeDelayGameOver * 5 / timeDelayGameOverDefault).ToString();
            }
            else
            {
                SceneManager.LoadScene("SceneMenu");
            }
        }
        if (stateSnake != StateSnake.Alive)
            return;
        // An empty tail kills the snake: a death effect plays, the head sprite is cleared, and the
        // game-over countdown starts.
        if (listGameObject.Count == 0)
        {
            isGameOver = true;
            Singleton<ObjectPools>.Instance.GetPooledObject(3, transform.position, Quaternion.identity).GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);
            timeDelayGameOver = timeDelayGameOverDefault;
            theSpriteRenderer.sprite = null;
            stateSnake = StateSnake.Death;
        }
        // The distance-based speed bands apply only on the default map.
        if(!Singleton<ObjectGenerator>.Instance.checkBlackHole)
        {
            GetSpeedSnake();
        }
        // Presses over UI elements are excluded, so tapping the ability buttons does not start
        // steering.
        if (Input.GetMouseButtonDown(0) && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            positionMovingStart = transform.position;
            if (Input.touchCount > 0)
            {
                deltaPosition = transform.position.x - Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).x;
            }
            isMoving = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            isMoving = false;
        }

        if (timeMagnet > 0f)
        {
            timeMagnet -= Time.deltaTime;
        }
        else if (timeMagnet <= 0f)
        {
            isMagnet = false;
        }

        if (isBoomb)
        {
            // Each listed box plays its effect and a sound and is reset; the backward loop then
            // empties the list.
            for (int i = 0; i < listBecameGameObject.Count; i++)
            {
                listBecameGameObject[i].GetComponent<BoxController>().GetEffectBox();
                Play("BomNo");
                listBecameGameObject[i].GetComponent<BoxController>().Reset();
            }
            for (int i = listBecameGameObject.Count - 1; i >= 0; i--)
            {
                listBecameGameObject.Remove(listBecameGameObject[i]);
            }
            isBoomb = false;
        }

        // While power is active the power sprites are applied to the head and every segment each
        // frame, including segments added during it.
        if (timePower > 0)
        {
            theSpriteRenderer.sprite = spritePower;
            timePower -= Time.deltaTime;
            foreach (GameObject o in listGameObject)
            {
                o.GetComponent<SpriteRenderer>().sprite = spriteTailSnakePower;
            }
        }
        else if (timePower <= 0)
        {
            theSpriteRenderer.sprite = spriteDefault;
            isPower = false;
            speed = speedDefault;
            foreach (GameObject o in listGameObject)
            {
                o.GetComponent<SpriteRenderer>().sprite = spriteTailSnake;
            }
        }
        
        if (timeDelayRocket > 0)
        {
            timeDelayRocket -= Time.deltaTime;
            // The fill drops from 1 to 0 as the cooldown runs out.
            Singleton<GameManager>.Instance.imageButtonRocket.fillAmount = timeDelayRocket / timeDelayRocketDefault;
        }
        if (timeDelayBoomb > 0)
        {
            timeDelayBoomb -= Time.deltaTime;
            Singleton<GameManager>.Instance.imageButtonBoomb.fillAmount = timeDelayBoomb / timeDelayBoombDefault;
        }
        if (timeDelayPower > 0)
        {
            timeDelayPower -= Time.deltaTime;
            Singleton<GameManager>.Instance.imageButtonPower.fillAmount = timeDelayPower / timeDelayPowerDefault;
        }
        // Segments are placed last, after this frame's tail changes and the FixedUpdate path
        // updates.
        DrawAllSnake();
    }

    /// <summary>
    /// Steers only from touch input: the target x is the finger's world x plus deltaPosition. Each
    /// step covers speedX * fixedDeltaTime of the remaining gap, e.g. 10 * 0.02 = 20%, and gaps of
    /// 0.1 or less are ignored.
    /// </summary>
    private void MoVing(bool isCheck)
    {
        if (Input.touchCount > 0)
        {
            Vector2 positionMoveTo = new Vector3(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).x + deltaPosition, transform.position.y);

            if (Vector2.Distance(transform.position, positionMoveTo) > 0.1f)
            {
                theRigibody2d.MovePosition(Vector2.Lerp(theRigibody2d.position, positionMoveTo, speedX * Time.fixedDeltaTime));
            }
        }
    }

    // Khởi tạo
    private void Reset()
    {
        // The path restarts as a single point at the head, the tail-removal throttle is re-armed,
        // and all cooldowns are zeroed.
        listVt3.Clear();
        listVt3.Add(positionFinal.transform.position);
        speed = speedDefault;
        timeCurrent = -10;
        stateSnake = StateSnake.Alive;
        GetText();
        timeDelayBoomb = 0;
        timeDelayGameOver = 0;
        timeDelayPower = 0;
        timeDelayRocket = 0;
    }

    /// <summary>
    /// Revives the snake after game over: it gets 6 seconds of power with the power cooldown
    /// started, is re-centred at x = 0, and gets fresh segments at the head.
    /// </summary>
    public void Continue()
    {
        Reset();
        isGameOver = false;
        if (timePower <= 0)
        {
            speed = speedDefault * speedPower;
        }
        isPower = true;
        timePower = 6f;
        timeDelayPower = timeDelayPowerDefault;
        transform.position = new Vector3(0, transform.position.y, transform.position.z);
        // Tạo ra 3 ô vuông ban đầu
        for (int i = 1; i < 4; i++)
        {
            var item = Singleton<ObjectPools>.Instance.GetPooledObject(18, positionFinal.transform.position, Quaternion.identity);
            listGameObject.Add(item);
        }
        GetText();
    }
    /// <summary>
    /// Casts upward from the head on the Box layer, reaching just past half the sprite height; a
    /// hit is stored in targetBox, which HitBox then relies on.
    /// </summary>
    private bool CheckBHitBox()
    {
        RaycastHit2D ray = Physics2D.Raycast(positionFinal.transform.position, Vector3.up, sizeY + 0.1f, LayerMask.GetMask("Box"));
        if (ray.collider != null)
        {
            targetBox = ray.collider.gameObject;
            return true;
        }
        return false;
    }
    private void HitBox()
    {
        if (CheckBHitBox())
        {
            // The snake stands still for every step it is in contact with a box.
            speed = 0;
            // With power, the box adds its value to the score and is removed in one go, with no
            // tail cost.
            if (isPower)
            {
                Play("BomNo");
                Singleton<GameManager>.Instance.GetScore_IndexBox((int)targetBox.GetComponent<BoxController>().indext);
                targetBox.GetComponent<BoxController>().GetEffectBox();
                Singleton<ObjectPools>.Instance.Deactivate(targetBox);
                targetBox.GetComponent<BoxController>().Reset();
                return;
            }
            if (targetBox.GetComponent<BoxController>().indext > 0)
            {
                // Tail removal is throttled: with an interval of 0.1, at most one segment is lost
                // per 0.1 s of contact.
                if (Time.timeSinceLevelLoad - timeCurrent > deltaTimeSubtractIndext)
                {
                    // With an empty tail the box value does not drop; Update then ends the game.
                    if (listGameObject.Count >= 1)
                    {
                        Play("Khoan");
                        GameObject o = listGameObject[listGameObject.Count - 1];
                        listGameObject.Remove(o);
                        Singleton<ObjectPools>.Instance.Deactivate(o);

                        // Two pooled effects are placed above the head at z = -5, each playing its
                        // animation once.
                        GameObject item = Singleton<ObjectPools>.Instance.GetPooledObject(8, positionFinal.transform.position + new Vector3(0, y_Offset, 0), Quaternion.identity);
                        item.transform.position = new Vector3(item.transform.position.x, item.transform.position.y, -5);
                        item.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "anim_3", false);
                        GameObject item2 = Singleton<ObjectPools>.Instance.GetPooledObject(9, positionFinal.transform.position + new Vector3(0, y_Offset, 0), Quaternion.identity);
                        item2.transform.position = new Vector3(item2.transform.position.x, item2.transform.position.y, -5);
                        item2.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);

                        targetBox.GetComponent<BoxController>().indext--;

                        timeCurrent = Time.timeSinceLevelLoad;
                        // Each segment spent on a box scores 1.
                        this.PostEvent(EventID.OnTriggerScore, 1);
                    }
                    GetText();
                    targetBox.GetComponent<BoxController>().updateImageForBox();
                }
            }
            // A box whose value reaches zero is reset and taken out of the bomb list, so a later
            // bomb does not reset it again.
            if (targetBox.GetComponent<BoxController>().indext == 0)
            {
                Play("BomNo");
                targetBox.GetComponent<BoxController>().GetEffectBox();
                targetBox.GetComponent<BoxController>().Reset();
                GetText();
                if (listBecameGameObject.Contains(targetBox))
                {
                    listBecameGameObject.Remove(targetBox);
                }
            }
            // Refreshes the number shown on the box's label child.
            targetBox.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = targetBox.GetComponent<BoxController>().indext.ToString();
        }
        else
        {
            // Without contact, speed is restored; under power it is boosted only when it is still
            // default or 0, so an existing boost is not multiplied again.
            if (timePower > 0)
            {
                if (speed == speedDefault || speed == 0)
                {
                    speed = speedDefault * speedPower;
                }
            }
            else if (timePower <= 0)
            {
                speed = speedDefault;
            }
        }
    }

    /// <summary>
    /// New segments start at the last segment's position and rotation, and DrawAllSnake spreads
    /// them out on the next frame; the tail must already hold at least one segment.
    /// </summary>
    public void AddTail(int n)
    {
        for (int i = 0; i < n; ++i)
        {
            Vector3 positions = listGameObject[listGameObject.Count - 1].transform.position;
            var item = Singleton<ObjectPools>.Instance.GetPooledObject(18, positions, listGameObject[listGameObject.Count - 1].transform.rotation);
            listGameObject.Add(item);
        }
    }

    void UpdateListPositionHeader(bool isSpeedX)
    {
        Vector3 position = positionFinal.transform.position;
        // With fewer than two points no direction exists yet, so the head point is just added at
        // the front.
        if (listVt3.Count < 2)
        {
            listVt3.Insert(0, position);
            return;
        }
        // Positive when the new x keeps moving the same way as the last step, e.g. x values 0, 1
        // then 2 give (2-1)*(1-0) = 1.
        float marginSn = (position.x - listVt3[0].x) * (listVt3[0].x - listVt3[1].x);
        // If all three x values match at 0.1 precision, the run is straight up, so the newest
        // point's y is moved forward instead of adding a corner.
        if (GetRoundFloat(position.x) == GetRoundFloat(listVt3[0].x) && GetRoundFloat(listVt3[0].x) == GetRoundFloat(listVt3[1].x))
        {
            listVt3[0] = new Vector3(listVt3[0].x, position.y, listVt3[0].z);
            return;
        }
        // A straight horizontal run in the same direction only slides the newest point's x.
        if (marginSn > 0 && GetRoundFloat(position.y) == GetRoundFloat(listVt3[0].y) && GetRoundFloat(listVt3[0].y) == GetRoundFloat(listVt3[1].y))
        {
            listVt3[0] = new Vector3(position.x, listVt3[0].y, listVt3[0].z);
            return;
        }
        // While steering, if the two older points form a vertical run and the newest point leaves
        // it, the newest point is moved to the head, so one corner follows the turn instead of
        // many points piling up.
        if (listVt3.Count > 3 & isSpeedX && marginSn > 0 && GetRoundFloat(listVt3[2].x) == GetRoundFloat(listVt3[1].x) && GetRoundFloat(listVt3[1].x) != GetRoundFloat(listVt3[0].x))
        {
            listVt3[0] = position;
            return;
        }
        if (listVt3.Count > 3 & isSpeedX && marginSn > 0 && GetRoundFloat(listVt3[2].y) == GetRoundFloat(listVt3[1].y) && GetRoundFloat(listVt3[1].y) != GetRoundFloat(listVt3[0].y))
        {
            listVt3[0] = position;
            return;
        }

        // Otherwise a new corner is added; if the previous two corners are closer than two segment
        // spacings, e.g. under 1 when y_Offset is 0.5, the newer of them is dropped.
        listVt3.Insert(0, position);
        if (Vector3.Distance(listVt3[1], listVt3[2]) < 2 * y_Offset)
        {
            listVt3.RemoveAt(1);
        }
    }

    /// <summary>
    /// Lays every segment along the path: with two points as one straight piece, otherwise as a
    /// rounded corner for each consecutive triple. Path points beyond the last placed segment are
    /// trimmed, and any segments left over are stacked on the last placed one, or on the head if
    /// none was placed.
    /// </summary>
    void DrawAllSnake()
    {
        int tail = 0;
        int indxRemove = -1;
        float dist = 0;
        float delInterpolate = 0;
        if (listVt3.Count < 0) return;
        Vector3 position;
        if(listVt3.Count == 2)
        {
            SetTailSnake(listVt3[0], listVt3[1], ref tail, ref dist);
        }
        else
        {
            for (int i = 0; i < listVt3.Count - 2; i++)
            {
                if (tail >= listGameObject.Count)
                {
                    indxRemove = i + 2;
                    break;
                }
                DrawInterpolate(listVt3[i], listVt3[i + 1], listVt3[i + 2], ref tail,
                    ref dist, ref delInterpolate, (i == listVt3.Count - 3) ? true : false);
            }
        }
        

        position = positionFinal.transform.position;
        if (tail > 0)
        {
            position = listGameObject[tail - 1].gameObject.transform.position;
        }
        for (int i = tail; i < listGameObject.Count; i++)
        {
            listGameObject[i].transform.position = position;
        }
        if (indxRemove != -1 && indxRemove < listVt3.Count)
        {
            listVt3.RemoveRange(indxRemove, listVt3.Count - indxRemove);
        }
    }

    /// <summary>
    /// Places segments every y_Offset from point1 toward point2; delta carries the leftover
    /// distance across pieces. Example with y_Offset 1, delta 0.3 and distance 2.5: start is 0.7,
    /// count is 1, segments land at 0.7 and 1.7, and delta becomes 0.8.
    /// </summary>
    void SetTailSnake(Vector3 point1, Vector3 point2, ref int idxTail, ref float delta)
    {
        float start = y_Offset - delta;
        float distance = Vector3.Distance(point1, point2);
        // If the piece is shorter than the first placement distance, no segment is placed and its
        // length is added to the leftover, e.g. 0.5 + 0.3 = 0.8.
        if (distance - start < 0)
        {
            delta += distance;
            return;
        }
        int count = Mathf.FloorToInt((distance - start) / y_Offset);
        delta = distance - start - y_Offset * count;
        for (int i = 0; i <= count; i++)
        {
            if (idxTail >= listGameObject.Count)
            {
                return;
            }
            float weight = start + y_Offset * i;
            listGameObject[idxTail].transform.position = Vector3.MoveTowards(point1, point2, weight);
            idxTail++;
        }
    }
    /// <summary>
    /// Turns a corner triple into a polyline and walks segments along each of its pieces.
    /// </summary>
    void DrawInterpolate(Vector3 p0, Vector3 p1, Vector3 p2, ref int idxTail, ref float delta, ref float delInterpolate, bool isLast)
    {
        List<Vector3> listIntpl = InterpolatePath(p0, p1, p2, ref delInterpolate);
        if (isLast == true)
        {
            listIntpl[listIntpl.Count - 1] = p2;
        }
        for (int i = 0; i < listIntpl.Count - 1; i++)
        {
            if (idxTail >= listGameObject.Count) break;
            SetTailSnake(listIntpl[i], listIntpl[i + 1], ref idxTail, ref delta);
        }
    }
    /// <summary>
    /// Scales by 10 before rounding, so comparisons work at 0.1 precision, e.g. 1.04 and 0.96 both
    /// become 10.
    /// </summary>
    int GetRoundFloat(float f)
    {
        return Mathf.RoundToInt(10 * f);
    }
    /// <summary>
    /// delta says how far the previous curve reached into this leg, so p0 is moved forward by it.
    /// The curve radius is the shorter of the remaining p0 to p1 length and half of the p1 to p22
    /// leg. Example (0,0), (0,4), (2,4): the straight run is (0,0) to (0,3), the curve goes from
    /// (0,3) to (1,4), and delta becomes 1.
    /// </summary>
    List<Vector3> InterpolatePath(Vector3 p00, Vector3 p1, Vector3 p22, ref float delta)
    {
        List<Vector3> listPoint = new List<Vector3>();
        listPoint.Clear();
        Vector3 p0 = p00;
        if (delta > 0)
        {
            p0 = Vector3.MoveTowards(p00, p1, delta);
        }
        Vector3 p2 = p0;
        float distance = Vector3.Distance(p0, p1);
        float distance2 = Vector3.Distance(p1, p22) / 2;
        float distanceInter;
        Vector3 p11;
        // When the incoming leg is shorter, the curve starts right at p0 and ends the same
        // distance along the outgoing leg.
        if (distance < distance2)
        {
            distanceInter = distance;
            p11 = Vector3.MoveTowards(p1, p22, distance);
            delta = distance;
        }
        else
        {
            distanceInter = distance2;
            p2 = Vector3.MoveTowards(p0, p1, distance - distance2);
            p11 = (p1 + p22) / 2;
            delta = distance2;
            listPoint.Add(p0);
        }

        listPoint.AddRange(InterpolateReal(p2, p1, p11, distanceInter));
        return listPoint;
    }

    /// <summary>
    /// Builds a curve from p0 through corner p1 to p2 by intersecting lines between matching points
    /// on the two legs, spaced distance/5 apart. Legs in the same direction at 0.1 precision give a
    /// straight p0, p1, p2, and short curves get a single midpoint.
    /// </summary>
    List<Vector3> InterpolateReal(Vector3 p0, Vector3 p1, Vector3 p2, float distance)
    {
        List<Vector3> listPoint = new List<Vector3>();
        listPoint.Clear();
        listPoint.Add(p0);
        float deltaDistance = distance / 5;
        Vector3[] points1 = new Vector3[5];
        Vector3[] points2 = new Vector3[5];
        for (int i = 0; i < 5; i++)
        {
            points1[i] = Vector3.MoveTowards(p0, p1, i * deltaDistance);
            points2[i] = Vector3.MoveTowards(p1, p2, (i + 1) * deltaDistance);
        }
        for (int i = 0; i < 4; i++)
        {
            if (GetRoundFloat(points1[i].x) == GetRoundFloat(points1[i + 1].x) && GetRoundFloat(points2[i].x) == GetRoundFloat(points2[i + 1].x))
            {
                listPoint.Add(p1);
                listPoint.Add(p2);
                return listPoint;
            }
            else
            {
                float values1 = (points1[i + 1].y - points1[i].y) / (points1[i + 1].x - points1[i].x);
                float values2 = (points2[i + 1].y - points2[i].y) / (points2[i + 1].x - points2[i].x);
                if (GetRoundFloat(values1) == GetRoundFloat(values2))
                {
                    listPoint.Add(p1);
                    listPoint.Add(p2);
                    return listPoint;
                }
            }
        }
        // Below one segment spacing the curve is reduced to the midpoint of p0 and p2, which the
        // tail cannot resolve anyway.
        if (distance < y_Offset)
        {
            listPoint.Add((p0 + p2) / 2);
            listPoint.Add(p2);
            return listPoint;
        }

        for (int i = 0; i < 4; i++)
        {
            Vector3 po = FindIntersectionOf2Segment
                (points1[i], points2[i], points1[i + 1], points2[i + 1]);
            listPoint.Add(po);
        }

        listPoint.Add(p2);

        return listPoint;
    }

    /// <summary>
    /// Intersects the line through p11 and p12 with the line through p21 and p22 in slope-intercept
    /// form; when either line is vertical, its x is used directly. The result takes z from p22.
    /// </summary>
    Vector3 FindIntersectionOf2Segment(Vector3 p11, Vector3 p12, Vector3 p21, Vector3 p22)
    {
        float a1, a2, b1, b2, c1, c2;
        if (p11.x == p12.x)
        {
            a1 = (p22.y - p21.y) / (p22.x - p21.x);
            b1 = p11.x;
            c1 = a1 * b1 + p21.y - (a1 * p21.x);
            return new Vector3(b1, c1, p22.z);
        }
        else if (p21.x == p22.x)
        {
            a1 = (p12.y - p11.y) / (p12.x - p11.x);
            b1 = p21.x;
            c1 = a1 * b1 + p11.y - (a1 * p11.x);
            return new Vector3(b1, c1, p22.z);
        }
        else
        {
            a1 = (p12.y - p11.y) / (p12.x - p11.x);
            a2 = (p22.y - p21.y) / (p22.x - p21.x);
            float p = a2 - a1;
            b1 = (p11.y - p21.y + a2 * p21.x - a1 * p11.x) / p;
            c1 = a1 * b1 + p11.y - (a1 * p11.x);
            return new Vector3(b1, c1, p22.z);
        }
    }
    /// <summary>
    /// Maps x against max into three levels, e.g. with max 10: below 2 gives 0, 2 up to under 5
    /// gives 1, and 5 or more gives 2.
    /// </summary>
    int GetSprite_indexBox(float x, float max)
    {
        if (x >= 0.2f * max && x < 0.5f * max)
        {
            return 1;
        }
        else if (x >= 0.5f * max)
        {
            return 2;
        }
        return 0;
    }
    /// <summary>
    /// Shows the segment count on the head's label child.
    /// </summary>
    private void GetText()
    {
        transform.GetChild(0).GetChild(0).GetComponent<Text>().text = listGameObject.Count + "";
    }

    private void ClickRocKet()
    {
        if (timeDelayRocket <= 0)
        {
            Instantiate(rocKet, positionFinal.position + new Vector3(0, y_Offset, 0), Quaternion.identity);
            timeDelayRocket = timeDelayRocketDefault;
        }
    }
    /// <summary>
    /// Only sets the flag; the boxes are reset in the next Update.
    /// </summary>
    private void ClickBoomb()
    {
        if (timeDelayBoomb <= 0)
        {
            isBoomb = true;
            timeDelayBoomb = timeDelayBoombDefault;
        }
    }
    private void ClickPower()
    {
        if (timeDelayPower <= 0)
        {
            if (timePower <= 0)
            {
                speed = speedDefault * speedPower;
            }
            isPower = true;
            timePower = 6f;
            timeDelayPower = timeDelayPowerDefault;
        }
    }

    /// <summary>
    /// Measured from numberSnakeBlackHoleDistance, the bands at 50, 150, 350, 600 and 1000 each
    /// raise speedDefault once, because each band also requires the flag state the previous band
    /// left. After all five bands the total gain is 5.75.
    /// </summary>
    private void GetSpeedSnake()
    {
        float distance = transform.position.y - Singleton<ObjectGenerator>.Instance.numberSnakeBlackHoleDistance;
        if (distance >= 50 && distance < 150 && !isChangeSpeedSnake)
        {
            speedDefault += 1f;
            speed = speedDefault;
            isChangeSpeedSnake = true;
        }
        else if (distance >= 150 && distance < 350 && isChangeSpeedSnake)
        {
            speedDefault += 1f;
            speed = speedDefault;
            isChangeSpeedSnake = false;
        }
        else if (distance >= 350 && distance < 600 && !isChangeSpeedSnake)
        {
            speedDefault += 1f;
            speed = speedDefault;
            isChangeSpeedSnake = true;
        }
        else if (distance >= 600 && distance < 1000 && isChangeSpeedSnake)
        {
            speedDefault += 1.25f;
            speed = speedDefault;
            isChangeSpeedSnake = false;
        }
        else if (distance >= 1000 && !isChangeSpeedSnake)
        {
            speedDefault += 1.5f;
            speed = speedDefault;
            isChangeSpeedSnake = true;
        }
    }

    /// <summary>
    /// Clip names are looked up in lower case, e.g. "BomNo" reads the "bomno" entry.
    /// </summary>
    public void Play(string name)
    {
        audioSource.PlayOneShot(Singleton<AudioManager>.Instance.dicClips[name.ToLower()]);
    }
}
