/*
 * Runs the main menu. Awake loads the star balance, high score and reward end time from
 * PlayerPrefs. Start picks the saved snake and shares it with LevelGame, and Update drives the
 * reward countdown. Stars reach the balance either directly (in-app purchase, snake purchase) or
 * through ImageStars objects that fly to the counter and add themselves on arrival. In the shop,
 * Scrollview writes the centered snake into the snake field and calls GetButtonBuySnake or
 * GetButtonSelectSnake, and BuySnake and SelectSnake then act on that snake. Each change to stars,
 * ownership or selection is written back to PlayerPrefs at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using SimpleJSON;
using UnityEngine.Networking;
public class GameMenu : Singleton<GameMenu>
{
    //---Score Stars---
    [HideInInspector] public int stars;
    public Text textStars;
    private int hightScore;
    [SerializeField] private Text textHightScore;
    [SerializeField] private GameObject imageStars;
    [SerializeField] private GameObject panelShop;
    public GameObject buttonBuySnake;
    public GameObject buttonSelectSnake;
    [SerializeField] private Text textBuySnake;
    [SerializeField] private GameObject panelAdvertise;
    [SerializeField] private GameObject panelBuyInApp;

    public Text textBuyInApp;
    //Snake choose
    [SerializeField] private Snake[] snakePrefabs;
    /// <summary>
    /// Snake under consideration: set in Start from the saved choice, then overwritten by
    /// Scrollview whenever a shop entry is centered.
    /// </summary>
    [HideInInspector] public Snake snake;

    string hightScoreString = "Hight Score: ";
    //Reward Stars
    private long mTimeStart;
    [SerializeField] private Transform positionGeneratorCoin1;
    [SerializeField] private Transform positionGeneratorCoin2;
    [SerializeField] private Text textTimeReward;
    private bool isReward;
    [SerializeField] private GameObject buttonReward;
    [SerializeField] private GameObject imageRewardHide;
    [SerializeField] private GameObject objectStars;

    //show Message
    [SerializeField] private Text textNotification;

    //lis game other app
    [SerializeField] private GameObject imageSnake;
    [SerializeField] private GameObject ScroviewGeneratorOtherApp;
    [SerializeField] private GameObject GeneratorOtherApp;
    [SerializeField] private GameObject ButtonOtherApp;
    private void Awake()
    {
        if (PlayerPrefs.HasKey("TimeStartReward"))
        {
            // PlayerPrefs has no long type, so the tick value is kept as a string and parsed back
            // here.
            mTimeStart = long.Parse(PlayerPrefs.GetString("TimeStartReward"));
        }
        else
        {
            mTimeStart = 0;
        }
        if (PlayerPrefs.HasKey("Stars"))
        {
            stars = PlayerPrefs.GetInt("Stars");
        }
        else
        {
            stars = 0;
        }
        textStars.text = stars.ToString();
        //Hight Score
        if (PlayerPrefs.HasKey("HightScore"))
        {
            hightScore = PlayerPrefs.GetInt("HightScore");
        }
        else
        {
            hightScore = 0;
        }
        textHightScore.text = hightScoreString + hightScore.ToString();
    }
    private void Start()
    {
        // ButtonIndexShop is the zero-based prefab index written by SelectSnake; without it the
        // first prefab is the default.
        if (!PlayerPrefs.HasKey("ButtonIndexShop"))
        {
            snake = snakePrefabs[0];
        }
        else
        {
            snake = snakePrefabs[PlayerPrefs.GetInt("ButtonIndexShop")];
        }
        LevelGame.Instance.snake = snake;
        // The preview becomes the first child of imageSnake, which SelectSnake later destroys as
        // child 0.
        Instantiate(snake.imageSnake, imageSnake.transform);

        // Builds buttons from whatever LevelGame already holds; OtherApp calls this again when its
        // download finishes.
        GeneratorOtherApps();
    }
    
    private void Update()
    {
        long ticks = System.DateTime.Now.Ticks;
        // Remaining cooldown in ticks; a stored end of 0 makes this negative at once, so the
        // reward button shows.
        long leftTime = mTimeStart - ticks;
        if (leftTime > 0)
        {
            TimeSpan timeSpan = new TimeSpan(leftTime);
            textTimeReward.text = timeSpan.Hours.ToString("00") + ":" + timeSpan.Minutes.ToString("00") + ":" + timeSpan.Seconds.ToString("00");
            // While true, Reward ignores clicks.
            isReward = true;
            imageRewardHide.SetActive(true);
            buttonReward.SetActive(false);
        }
        if (leftTime <= 0)
        {
            isReward = false;
            imageRewardHide.SetActive(false);
            buttonReward.SetActive(true);
        }

        
    }
    
    public void PlayGame()
    {
        AudioManager.Instance.Play("ClickButton");
        SceneManager.LoadScene("ScenePlay");
    }
    /// <summary>
    /// Spawns n stars at theTranform, one every 0.2 s; the wait comes before each spawn, so 3 stars
    /// take 0.6 s. Each star is aimed at the counter and adds to the balance itself when it lands.
    /// </summary>
    IEnumerator GeneratorImageStars(int n, Transform theTranform)
    {
        for (int i = 0; i < n; i++)
        {
            yield return new WaitForSeconds(0.2f);
            GameObject iStars = Instantiate(objectStars, theTranform);
            iStars.GetComponent<ImageStars>().target = imageStars;
        }
    }
    public void Reward()
    {
        if (!isReward)
        {
            AudioManager.Instance.Play("ClickButton");

            // The balance is not changed here; the reward arrives through the three stars started
            // below.
            textStars.text = stars.ToString();
            imageRewardHide.SetActive(true);
            buttonReward.SetActive(false);
            // 72,000,000,000 ticks of 100 ns is 7,200 s, so the reward opens again two hours from
            // now; it is saved so the cooldown lasts across restarts.
            mTimeStart = System.DateTime.Now.Ticks + 72000000000L;
            PlayerPrefs.SetString("TimeStartReward", mTimeStart.ToString());
            StartCoroutine(GeneratorImageStars(3, positionGeneratorCoin2));
        }
    }
    public void ShowRewardBasedVideo()
    {
        // Assigning replaces any earlier handler, so only this callback runs when the video reward
        // is granted.
        AdsManager.OnRewardBasedVideo = OnRewardBasedVideo;
        AdsManager.Instance.ShowRewardedVideo();
    }
    private void OnRewardBasedVideo()
    {
        StartCoroutine(GeneratorImageStars(3, positionGeneratorCoin1));

    }
    public void ShowShop()
    {
        AudioManager.Instance.Play("ClickButton");
        panelShop.SetActive(true);

        // Centers the shop on the saved snake, or on the first entry when nothing was saved.
        if (PlayerPrefs.HasKey("ButtonIndexShop"))
        {
            Scrollview.Instance.GoToButton(PlayerPrefs.GetInt("ButtonIndexShop"));
        }
        else if (!PlayerPrefs.HasKey("ButtonIndexShop"))
        {
            Scrollview.Instance.GoToButton(0);
        }
    }
    public void GetButtonBuySnake()
    {
        buttonBuySnake.SetActive(true);
        buttonSelectSnake.SetActive(false);
        textBuySnake.text = snake.starsSnake.ToString();
    }
    public void GetButtonSelectSnake()
    {
        buttonBuySnake.SetActive(false);
        buttonSelectSnake.SetActive(true);
    }
    public void BuySnake()
    {
        // When the balance is short nothing happens, not even the click sound; e.g. 40 stars
        // against a price of 50 changes nothing.
        if(stars >= snake.starsSnake)
        {
            AudioManager.Instance.Play("ClickButton");
            
            GetButtonSelectSnake();
            stars = stars - snake.starsSnake;

            textStars.text = stars.ToString();
            PlayerPrefs.SetInt("Stars", stars);
            // Ownership is keyed by the one-based indexSnake; ImageSnake.GetSnake reads this key
            // to show Select instead of Buy.
            PlayerPrefs.SetInt("Snake" + snake.indexSnake, 1);
        }
    }
    public void SelectSnake()
    {
        AudioManager.Instance.Play("ClickButton");

        // Replaces the menu preview, which depends on the preview being the first child of
        // imageSnake.
        Destroy(imageSnake.transform.GetChild(0).gameObject);
        panelShop.SetActive(false);
        Instantiate(snake.imageSnake, imageSnake.transform);
        // indexSnake is one-based while snakePrefabs and the shop entries are zero-based, hence
        // the minus one; e.g. snake 3 is saved as 2.
        PlayerPrefs.SetInt("ButtonIndexShop", snake.indexSnake - 1) ;
    }
    public void CancelShop()
    {
        AudioManager.Instance.Play("ClickButton");

        panelShop.SetActive(false);
    }
    public void CancelAdvertise_Shop()
    {
        AudioManager.Instance.Play("ClickButton");

        panelAdvertise.SetActive(false);
    }
    public void ReleaseBuyInApp()
    {
        AudioManager.Instance.Play("ClickButton");

        panelAdvertise.SetActive(false);
    }
    public void CancelBuyInApp()
    {
        AudioManager.Instance.Play("ClickButton");

        panelBuyInApp.SetActive(false);
    }
    public void ShowBuyInApp()
    {
        AudioManager.Instance.Play("ClickButton");
        panelBuyInApp.SetActive(true);
    }
    public void BuyInApp()
    {
        // Passes the label that ScrollviewInApp copied from the centered pack.
        IAPManager.Instance.BuyInApp(textBuyInApp.text);
    }
    public void AfterBuyStarsInAppComplete(int numberStars)
    {
        stars = stars + numberStars;
        textStars.text = stars.ToString();
        PlayerPrefs.SetInt("Stars", stars);
    }
    public void AfterBuySungFailed(string str)
    {
        textNotification.gameObject.SetActive(true);
        textNotification.text = str;
    }

    public void Leadboard()
    {
        AudioManager.Instance.Play("ClickButton");
        GameHelper.GetLeardBoard();
    }
    public void RateApp()
    {
        AudioManager.Instance.Play("ClickButton");

        GameHelper.OpenUrl(Config.LINK_APP);
    }
    public void GeneratorOtherApps()
    {
        if (LevelGame.Instance.listApp.Count > 0)
        {
            ScroviewGeneratorOtherApp.SetActive(true);
        }
        for (int i = 0; i < LevelGame.Instance.listApp.Count; i++)
        {
            ModelApp modelApp = LevelGame.Instance.listApp[i];
            // One button per entry under GeneratorOtherApp; SetParam gets the link and image, and
            // the first Text in its children gets the name.
            GameObject g = Instantiate(ButtonOtherApp, GeneratorOtherApp.transform);
            ButtonGameOtherApp app = g.GetComponent<ButtonGameOtherApp>();
            app.SetParam(modelApp.link, modelApp.img);
            Text t = g.GetComponentInChildren<Text>();
            t.text = LevelGame.Instance.listApp[i].name;
        }
    }
}
