/*
 * Runs the in-game session. It spawns the chosen snake, loads saved stars and the high score from
 * PlayerPrefs, and updates the star and score labels when star or score events fire. Stars are
 * spent on three power-ups whose buttons depend on the snake type, and each purchase posts its
 * event. The class also handles pausing with music and sound toggles, continuing after a rewarded
 * video, and returning to the menu, using Time.timeScale to freeze play.
 */
using EventFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : Singleton<GameManager>
{
    private int stars;
    [HideInInspector]
    public int score;
    private int hightScore;
    [SerializeField]
    private Text textHightScore, textStars, textScore;
    [SerializeField]
    private GameObject buttonPause, panelPause;
    public GameObject panelGameOver;
    public Image imageDelayBackMenu;
    public Text textDelayBackMenu;
    public bool isRewardBaseVideo;
    [HideInInspector]
    public Image imageButtonRocket, imageButtonBoomb, imageButtonPower;
    public GameObject[] listImageButtonTypeSnake;
    [HideInInspector]
    public Snake snake;
    [SerializeField]
    private GameObject imageBannerLoading;
    private float sizeY_ImageBanner;
    [SerializeField]
    private GameObject panelTop;
    [SerializeField]
    private GameObject buttonMusic, buttonSound;
    [SerializeField]
    private Sprite[] spriteButtonMusic, spriteButtonSound;
    private bool isShowMusic, isShowSound;
    private void Awake()
    {
        // Done in Awake so the snake exists before Start runs; it is spawned from LevelGame's
        // snake prefab at z -4.
        snake = Instantiate(Singleton<LevelGame>.Instance.snake, new Vector3(0, 0, -4), Quaternion.identity).GetComponent<Snake>();
        GetTypeSnake();
    }
    private void Start()
    {
        Singleton<LevelGame>.Instance.isCheckDialog = true;
        // Each power button's child at index 2 holds the image stored here.
        imageButtonRocket = listImageButtonTypeSnake[0].transform.GetChild(2).GetComponent<Image>();
        imageButtonBoomb = listImageButtonTypeSnake[1].transform.GetChild(2).GetComponent<Image>();
        imageButtonPower = listImageButtonTypeSnake[2].transform.GetChild(2).GetComponent<Image>();
        //Get Stars
        if (PlayerPrefs.HasKey("Stars"))
        {
            stars = PlayerPrefs.GetInt("Stars");
        }
        else
        {
            stars = 0;
        }
        textStars.text = "" + stars;
        //Get Hight Score
        if (PlayerPrefs.HasKey("HightScore"))
        {
            hightScore = PlayerPrefs.GetInt("HightScore");

        }
        else
        {
            hightScore = 0;
        }
        // The high score is only read and shown here; nothing in this class writes it.
        textHightScore.text = "HIGHT SCORE: " + hightScore;
        //Reset score
        score = 0;
        textScore.text = "" + score;
        // Each star or score event becomes a single increment.
        this.RegisterListener(EventID.OnTriggerStars, (param) => {
            GetStars();
        });
        this.RegisterListener(EventID.OnTriggerScore, (param) => {
            GetScore();
        });
        // Sizes the banner strip to the banner height plus 10 at width 1080, then moves the top
        // panel down by that height so it sits below the strip.
        imageBannerLoading.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, GameHelper.GetHeightBanner() + 10);
        sizeY_ImageBanner = imageBannerLoading.GetComponent<RectTransform>().sizeDelta.y;
        panelTop.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -sizeY_ImageBanner);
    }
    public void Pause()
    {
        Singleton<AudioManager>.Instance.Play("ClickButton");
        panelPause.SetActive(true);
        // Time-scaled motion stays frozen until Continue_Pause, the ad-close callback or BackMenu
        // sets timeScale back to 1.
        Time.timeScale = 0;
        // Sprite index 0 means on and 1 means off; each is chosen from the current volume so the
        // toggles start out matching it.
        if (Singleton<AudioManager>.Instance.GetMusicVolume() > 0f)
        {
            buttonMusic.GetComponent<Image>().sprite = spriteButtonMusic[0];
            isShowMusic = true;
        }
        else
        {
            buttonMusic.GetComponent<Image>().sprite = spriteButtonMusic[1];
            isShowMusic = false;
        }
        if (Singleton<AudioManager>.Instance.GetEffectVolume() > 0f)
        {
            buttonSound.GetComponent<Image>().sprite = spriteButtonSound[0];
            isShowSound = true;
        }
        else
        {
            buttonSound.GetComponent<Image>().sprite = spriteButtonSound[1];
            isShowSound = false;
        }
    }
    public void ClickButtonMusic()
    {
        Singleton<AudioManager>.Instance.Play("clickButton");
        if (isShowMusic)
        {
            isShowMusic = false;
            buttonMusic.GetComponent<Image>().sprite = spriteButtonMusic[1];
            // Turning music back on restores musicVolumeDefault, not the level it had before
            // muting.
            Singleton<AudioManager>.Instance.SetMusicVolume(0);
        }
        else
        {
            isShowMusic = true;
            buttonMusic.GetComponent<Image>().sprite = spriteButtonMusic[0];
            Singleton<AudioManager>.Instance.SetMusicVolume(Singleton<AudioManager>.Instance.musicVolumeDefault);
        }
    }
    public void ClickButtonSound()
    {
        Singleton<AudioManager>.Instance.Play("clickButton");
        if (isShowSound)
        {
            isShowSound = false;
            buttonSound.GetComponent<Image>().sprite = spriteButtonSound[1];
            Singleton<AudioManager>.Instance.SetEffectVolume(0);
        }
        else
        {
            isShowSound = true;
            buttonSound.GetComponent<Image>().sprite = spriteButtonSound[0];
            Singleton<AudioManager>.Instance.SetEffectVolume(Singleton<AudioManager>.Instance.effectVolumeDefault);
        }
    }
    public void Continue_Pause()
    {
        Singleton<AudioManager>.Instance.Play("ClickButton");
        panelPause.SetActive(false);
        Time.timeScale = 1;
    }
    public void ShowReward()
    {
        Singleton<AudioManager>.Instance.Play("ClickButton");
        // The callbacks are assigned before the video is shown so the ad manager calls this
        // instance's handlers; each assignment replaces the previous one.
        AdsManager.OnRewardBasedVideo = OnRewardBasedVideo;
        AdsManager.OnStartBasedVideo = OnStartBasedVideo;
        AdsManager.OnCloseBasedVideo = OnCloseBasedVideo;
        Singleton<AdsManager>.Instance.ShowRewardedVideo();
    }
    private void OnRewardBasedVideo()
    {
        // A watched video revives the snake, hides the game-over panel and clears
        // isRewardBaseVideo.
        Singleton<Snake>.Instance.Continue();
        panelGameOver.SetActive(false);
        isRewardBaseVideo = false;
    }
    private void OnStartBasedVideo()
    {
        Time.timeScale = 0;
    }
    private void OnCloseBasedVideo()
    {
        Time.timeScale = 1;
    }
    public void BackMenu()
    {
        Singleton<AudioManager>.Instance.Play("ClickButton");
        // timeScale is global and persists across scene loads, so it is reset to 1 before loading
        // the menu.
        Time.timeScale = 1;
        SceneManager.LoadScene("SceneMenu");
    }
    private void GetStars()
    {
        stars++;
        textStars.text = "" + stars;
        // Every collected star is saved at once, as are the stars spent on power-ups.
        PlayerPrefs.SetInt("Stars", stars);
    }
    private void GetScore()
    {
        score++;
        textScore.text = "" + score;
    }
    public void GetScore_IndexBox(int n)
    {
        // Adds a box's whole value at once, unlike GetScore's single step.
        score += n;
        textScore.text = "" + score;
    }
    public void ClickButtonRocket()
    {
        // Costs are 30 for rocket, 50 for bomb and 70 for power. With 45 stars, a rocket leaves
        // 15, while a bomb is refused and nothing happens.
        if (stars >= 30)
        {
            // The event is posted before the stars are deducted and saved.
            this.PostEvent(EventID.OnClickRocket);
            stars -= 30;
            textStars.text = "" + stars;
            PlayerPrefs.SetInt("Stars", stars);
        }
    }
    public void ClickBoomb()
    {
        if (stars >= 50)
        {
            this.PostEvent(EventID.OnClickBoomb);
            stars -= 50;
            textStars.text = "" + stars;
            PlayerPrefs.SetInt("Stars", stars);
        }
    }
    public void ClickPower()
    {
        if (stars >= 70)
        {
            this.PostEvent(EventID.OnClickPower);
            stars -= 70;
            textStars.text = "" + stars;
            PlayerPrefs.SetInt("Stars", stars);
        }
    }
    public void HideListImageButton()
    {
        // Hides every power-up button, whatever the snake type.
        foreach (GameObject _object in listImageButtonTypeSnake)
        {
            if (_object.activeInHierarchy)
            {
                _object.SetActive(false);
            }
        }
    }
    public void GetTypeSnake()
    {
        // Only turns buttons on: 1 shows rocket, 2 bomb, 3 power, 4 rocket and bomb, 5 bomb and
        // power, and any other value rocket.
        switch (snake.indexSnake)
        {
            case 1:
                listImageButtonTypeSnake[0].SetActive(true);
                break;
            case 2:
                listImageButtonTypeSnake[1].SetActive(true);
                break;
            case 3:
                listImageButtonTypeSnake[2].SetActive(true);
                break;
            case 4:
                listImageButtonTypeSnake[0].SetActive(true);
                listImageButtonTypeSnake[1].SetActive(true);
                break;
            case 5:
                listImageButtonTypeSnake[1].SetActive(true);
                listImageButtonTypeSnake[2].SetActive(true);
                break;
            default:
                listImageButtonTypeSnake[0].SetActive(true);
                break;
        }
    }
}
