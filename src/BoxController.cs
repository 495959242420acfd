/*
 * Drives a numbered box obstacle taken from the object pool. It shows its number on a child label,
 * and it picks a sprite set and a break-effect pool index from that number. It changes sprites as
 * the number drops. While the snake is alive, each frame it adds itself to or removes itself from
 * the snake's list of on-screen objects, may sweep sideways, and returns itself to the pool once
 * it falls far enough behind.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoxController : MonoBehaviour
{
    /// <summary>
    /// Starting value; updateImageForBox treats indextDefault minus indext as the amount lost.
    /// </summary>
    public float indextDefault = 0;
    public float indext = 0;
    /// <summary>
    /// Working set of three sprite stages, filled by GetTheSprite from one tier array, so it must
    /// be at least as long as each tier array.
    /// </summary>
    public Sprite[] theSpriteBoxs;
    [SerializeField]
    private Sprite[] theSpriteBox1s;
    [SerializeField]
    private Sprite[] theSpriteBox2s;
    [SerializeField]
    private Sprite[] theSpriteBox3s;
    [SerializeField]
    private Sprite[] theSpriteBox4s;
    [SerializeField]
    private Sprite[] theSpriteBox5s;
    public Sprite[] theSpriteBoxSaos;
    /// <summary>
    /// Pool index of the break effect spawned by GetEffectBox; GetTheSprite sets it to a value from
    /// 13 to 17.
    /// </summary>
    public int indextEffect = 13;
    private bool isCheckBecame = false;

    public bool isMoving = false;
    [HideInInspector]
    public float speed = 2f;
    [HideInInspector]
    public float maxDistance = 0f;
    private float currentDistance = 0f;
    private void Start()
    {
        transform.GetChild(0).GetChild(0).GetComponent<Text>().text = indext + "";
    }
    private void Update()
    {
        if (Singleton<Snake>.Instance.stateSnake != StateSnake.Alive)
        {
            return;
        }

        // A box counts as on screen when it is within orthographicSize of the camera's y. It joins
        // the snake's list once and leaves only after moving beyond that range.
        if (Mathf.Abs(transform.position.y - Camera.main.transform.position.y) <= Camera.main.orthographicSize && gameObject.activeInHierarchy == true && Singleton<Snake>.Instance.listBecameGameObject.Contains(gameObject) == false)
        {
            Singleton<Snake>.Instance.listBecameGameObject.Add(gameObject);
        }
        else
        {
            if (Mathf.Abs(transform.position.y - Camera.main.transform.position.y) > Camera.main.orthographicSize)
            {
                if (Singleton<Snake>.Instance.listBecameGameObject.Contains(gameObject))
                {
                    Singleton<Snake>.Instance.listBecameGameObject.Remove(gameObject);
                }
            }
        }
        if (isMoving)
        {
            // Sideways motion stops for good once the box reaches or passes the snake's y plus
            // y_Offset.
            if (transform.position.y <= Singleton<Snake>.Instance.transform.position.y + Singleton<Snake>.Instance.y_Offset)
            {
                isMoving = false;
            }
            currentDistance += Mathf.Abs(speed * Time.deltaTime);
            // With speed 2 and maxDistance 3, the box moves right for 1.5 s, then moves 3 units
            // back left, and repeats.
            if (currentDistance >= maxDistance)
            {
                speed = -speed;
                currentDistance = 0f;
            }
            transform.position += Vector3.right * speed * Time.deltaTime;
        }
        
        // Past this threshold the box is pooled, reset and dropped from the snake's list, so it
        // does not stay listed after reuse.
        if (transform.position.y + Singleton<ObjectGenerator>.Instance.y_ObssetBox * 5 <= Singleton<Snake>.Instance.positionFinal.transform.position.y + Singleton<Snake>.Instance.sizeY)
        {
            Singleton<ObjectPools>.Instance.Deactivate(gameObject);
            Reset();
            if (Singleton<Snake>.Instance.listBecameGameObject.Contains(gameObject))
            {
                Singleton<Snake>.Instance.listBecameGameObject.Remove(gameObject);
            }
        }
    }
    public void updateImageForBox()
    {
        // Stage comes from the fraction lost. With indextDefault 10, indext 9 gives sprite 0,
        // indext 6 gives sprite 1 and indext 4 gives sprite 2.
        if (indextDefault - indext < 0.2f * indextDefault)
        {
            GetComponent<SpriteRenderer>().sprite = theSpriteBoxs[0];
        }
        else 
        if (indextDefault - indext >= 0.2f * indextDefault && indextDefault - indext < 0.5f * indextDefault)
        {
            GetComponent<SpriteRenderer>().sprite = theSpriteBoxs[1];
        }
        else 
        if (indextDefault - indext >= 0.5f * indextDefault)
        {
            GetComponent<SpriteRenderer>().sprite = theSpriteBoxs[2];
        }
    }
    public void Reset()
    {
        isMoving = false;
        currentDistance = 0f;
        maxDistance = 0f;
    }
    public void GetTheSprite()
    {
        // Tiers are [1,10], (10,25], (25,35], (35,45] and above 45; for example, indext 30 takes
        // set 3 and effect 15. Below 1, the sprites and the effect index stay unchanged.
        if (indext >= 1f && indext <= 10f)
        {
            for (int i = 0; i < theSpriteBox1s.Length; i++) {
                theSpriteBoxs[i] = theSpriteBox1s[i];
                indextEffect = 13;
            }
        }
        else if (indext > 10f && indext <= 25f)
        {
            for (int i = 0; i < theSpriteBox2s.Length; i++) {
                theSpriteBoxs[i] = theSpriteBox2s[i];
                indextEffect = 14;
            }
        }
        else if (indext > 25f && indext <= 35f)
        {
            for (int i = 0; i < theSpriteBox3s.Length; i++) {
                theSpriteBoxs[i] = theSpriteBox3s[i];
                indextEffect = 15;
            }
        }
        else if (indext > 35f && indext <= 45f)
        {
            for (int i = 0; i < theSpriteBox4s.Length; i++) {
                theSpriteBoxs[i] = theSpriteBox4s[i];
                indextEffect = 16;
            }
        }
        else if (indext > 45f)
        {
            for (int i = 0; i < theSpriteBox5s.Length; i++) {
                theSpriteBoxs[i] = theSpriteBox5s[i];
                indextEffect = 17;
            }
        }
        GetComponent<SpriteRenderer>().sprite = theSpriteBoxs[0];
        transform.GetChild(0).GetChild(0).GetComponent<Text>().text = indext + "";
    }
    public void DeactivateObject()
    {
        // Acts only when isCheckBecame is set and the snake is in bomb mode, then clears the flag.
        if (isCheckBecame && Singleton<Snake>.Instance.isBoomb)
        {
            Singleton<ObjectPools>.Instance.Deactivate(gameObject);
            isCheckBecame = false;
        }
    }
    public void GetEffectBox()
    {
        // Both effects play their "animation" track once, without looping, at the box's position
        // before the box returns to the pool.
        GameObject _effect = Singleton<ObjectPools>.Instance.GetPooledObject(indextEffect, transform.position, Quaternion.identity);
        _effect.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "animation", false);
        GameObject _effectPartical = Singleton<ObjectPools>.Instance.GetPooledObject(3, transform.position, Quaternion.identity);
        _effectPartical.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "animation", false);
        Singleton<ObjectPools>.Instance.Deactivate(gameObject);
    }
}
