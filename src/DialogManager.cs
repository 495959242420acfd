/*
 * Shows server-driven dialogs half a second after start, unless LevelGame's isCheckDialog is set.
 * The request asks a server whether to show an update dialog and which ad to show. A reply with
 * text and a link opens the update dialog at once. Its ad link and image filename are stored in
 * PlayerPrefs, and the image is downloaded if it is not cached. ReadImage runs right after the
 * request starts, before the reply arrives, so the ad dialog shows what earlier runs cached. The
 * button handlers open the stored links or hide the dialogs.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class DialogManager : Singleton<DialogManager>
{
	public GameObject dialogAds;

	public GameObject dialogMINERA;

	[SerializeField]
	private Text textDialogMINERA;

	[SerializeField]
	private Image imageDialogAds;

	private string linkUpgradeMINERA = string.Empty;

	private string folder = "/Images";

	private string FILENAME_IMG_ADS = "FILENAME_IMG_ADS_101";

	private string LINK_ADS = "LINK_ADS_101";

	private void Start()
	{
		base.Invoke("CallAfterSecond", 0.5f);
	}

	private void CallAfterSecond()
	{
		if (!Singleton<LevelGame>.Instance.isCheckDialog)
		{
			base.StartCoroutine(this.requestCheckShow());
			this.ReadImage();
		}
	}

	private IEnumerator requestCheckShow()
	{
		string url = string.Format("http://games.example/dialoggame.php", Config.PLATFORM, GameHelper.GetLanguage(), Config.GAMEID, Config.VERSION);
		using UnityWebRequest www = UnityWebRequest.Get(url);
		yield return www.SendWebRequest();
		if (!www.isNetworkError && !www.isHttpError)
		{
			byte[] dataLoad = www.downloadHandler.data;
			string json = Encoding.UTF8.GetString(dataLoad, 0, dataLoad.Length);
			JSONNode rootNode = JSON.Parse(json);
			string linkUpdate = rootNode["link"];
			string text = rootNode["text"];
			string linkAds = rootNode["linkpr"];
			string imageAds = rootNode["imgpr"];
			// Both fields must be non-empty for the update dialog to open; the link is kept for
			// UpdateMINERA.
			if (linkUpdate.Length > 0 && text.Length > 0)
			{
				this.dialogMINERA.SetActive(true);
				this.textDialogMINERA.text = text;
				this.linkUpgradeMINERA = linkUpdate;
			}
			// The stored ad filename is cleared first, so a reply without an ad leaves ReadImage
			// nothing to show on the next run.
			PlayerPrefs.SetString(this.FILENAME_IMG_ADS, string.Empty);
			if (linkAds.Length > 0 && imageAds.Length > 0)
			{
				string fileName = Convert.ToBase64String(Encoding.UTF8.GetBytes(imageAds)).Replace('/', '_');
				string path = Application.persistentDataPath + this.folder + "/" + fileName;
				PlayerPrefs.SetString(this.LINK_ADS, linkAds);
				// Only the filename is stored; ReadImage rebuilds the path and checks that the
				// file exists, which covers a download still running or one that failed.
				PlayerPrefs.SetString(this.FILENAME_IMG_ADS, fileName);
				if (!File.Exists(path))
				{
					base.StartCoroutine(this.LoadImage(imageAds, linkAds));
				}
			}
		}
		yield break;
	}

	private IEnumerator LoadImage(string image, string linkUrl)
	{
		using UnityWebRequest www = UnityWebRequest.Get(image);
		yield return www.SendWebRequest();
		// A failed download writes nothing, so the stored filename points to no file and ReadImage
		// returns early.
		if (www.isNetworkError || www.isHttpError)
		{
		}
		else
		{
			string fileName = Convert.ToBase64String(Encoding.UTF8.GetBytes(image)).Replace('/', '_');
			string fullName = Application.persistentDataPath + this.folder + "/" + fileName;
			if (!Directory.Exists(Application.persistentDataPath + this.folder))
			{
				Directory.CreateDirectory(Application.persistentDataPath + this.folder);
			}
			File.WriteAllBytes(fullName, www.downloadHandler.data);
		}
		yield break;
	}

	private void ReadImage()
	{
		if (!Directory.Exists(Application.persistentDataPath + this.folder))
		{
			return;
		}
		if (PlayerPrefs.HasKey(this.FILENAME_IMG_ADS))
		{
			string fileName = PlayerPrefs.GetString(this.FILENAME_IMG_ADS);
			string fullName = Application.persistentDataPath + this.folder + "/" + fileName;
			if (fileName.Length == 0 || !File.Exists(fullName))
			{
				return;
			}
			Texture2D texture2D = new Texture2D(1, 1);
			texture2D.LoadImage(File.ReadAllBytes(fullName));
			if (texture2D.width <= 0 || texture2D.height <= 0)
			{
				return;
			}
			// The ad Image is the first child of this object's first child.
			Image image = base.transform.GetChild(0).GetChild(0).GetComponent<Image>();
			image.sprite = Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), new Vector2(0f, 0f), 100f);
			float screenWidth = Screen.width;
			float screenHeight = Screen.height;
			// The reference canvas is 1080 units wide and 1080*screenHeight/screenWidth tall.
			// scaleWidth fits the image to that width and scaleHeight fits it to that height.
			float scaleWidth = 1080f / texture2D.width;
			float scaleHeight = 1080f * screenHeight / (screenWidth * texture2D.height);
			// Full width is used when the width-scaled height fits; otherwise the height is
			// fitted. Example: a 1080x1920 screen gives height 1920. A 540x1200 image scaled by 2
			// would be 2400 tall, so scaleHeight = 1.6 and its size becomes 864x1920.
			if (scaleWidth * texture2D.height <= 1080f * screenHeight / screenWidth)
			{
				image.GetComponent<RectTransform>().sizeDelta = new Vector2(1080f, texture2D.height * scaleWidth);
			}
			else
			{
				image.GetComponent<RectTransform>().sizeDelta = new Vector2(scaleHeight * texture2D.width, 1080f * screenHeight / screenWidth);
			}
			// The ad dialog opens only after a cached image has been read and turned into a
			// sprite.
			this.dialogAds.SetActive(true);
		}
	}

	public void UpdateMINERA()
	{
		GameHelper.OpenUrl(this.linkUpgradeMINERA);
		this.dialogMINERA.SetActive(false);
	}

	public void CancelMINERA()
	{
		if (this.dialogMINERA.activeInHierarchy)
		{
			this.dialogMINERA.SetActive(false);
		}
	}

	public void CancelAds()
	{
		if (this.dialogAds.activeInHierarchy)
		{
			this.dialogAds.SetActive(false);
		}
	}

	public void OpenUrlAds()
	{
		// Without a stored link the click does nothing and the dialog stays open.
		if (PlayerPrefs.HasKey(this.LINK_ADS))
		{
			GameHelper.OpenUrl(PlayerPrefs.GetString(this.LINK_ADS));
			this.dialogAds.SetActive(false);
		}
	}
}
