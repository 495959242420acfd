using System;
using System.Collections;
using System.IO;
using System.Text;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Startup dialogs driven by a server reply: an update notice and a promoted-game image.
/// </summary>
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
		// Both dialogs are skipped while LevelGame's isCheckDialog is set.
		if (!Singleton<LevelGame>.Instance.isCheckDialog)
		{
			base.StartCoroutine(this.requestCheckShow());
			// This shows the image cached in an earlier session. The request above finishes later
			// and only prepares the file for the next run.
			this.ReadImage();
		}
	}

	private IEnumerator requestCheckShow()
	{
		string url = string.Format("http://games.example/dialoggame.php", new object[]
		{
			Config.PLATFORM,
			GameHelper.GetLanguage(),
			Config.GAMEID,
			Config.VERSION
		});
		using UnityWebRequest www = UnityWebRequest.Get(url);
		yield return www.SendWebRequest();
		if (!www.isNetworkError && !www.isHttpError)
		{
			byte[] dataLoad = www.downloadHandler.data;
			string json = Encoding.UTF8.GetString(dataLoad, 0, dataLoad.Length);
			JSONNode rootNode = JSON.Parse(json);
			string linkUpdate = (string)rootNode["link"];
			string text = (string)rootNode["text"];
			string linkAds = (string)rootNode["linkpr"];
			string imageAds = (string)rootNode["imgpr"];
			// The update dialog appears only when both link and text are non-empty.
			if (linkUpdate.Length > 0 && text.Length > 0)
			{
				this.dialogMINERA.SetActive(true);
				this.textDialogMINERA.text = text.ToString();
				this.linkUpgradeMINERA = linkUpdate;
			}
			// Cleared first, so a reply without a promotion stops the cached image from showing
			// next session.
			PlayerPrefs.SetString(this.FILENAME_IMG_ADS, string.Empty);
			if (linkAds.Length > 0 && imageAds.Length > 0)
			{
				// Same Base64-of-URL naming that LoadImage uses for the file it writes.
				string text2 = Convert.ToBase64String(Encoding.UTF8.GetBytes(imageAds)).Replace('/', '_');
				string path = Application.persistentDataPath + this.folder + "/" + text2;
				PlayerPrefs.SetString(this.LINK_ADS, linkAds);
				// The name is stored before the download finishes. ReadImage checks File.Exists,
				// so a failed download just shows nothing.
				PlayerPrefs.SetString(this.FILENAME_IMG_ADS, text2);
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
		// On failure no file is written.
		if (www.isNetworkError || www.isHttpError)
		{
		}
		else
		{
			byte[] bytes = Encoding.UTF8.GetBytes(image);
			string pngTitle = Convert.ToBase64String(bytes).Replace('/', '_');
			string fullName = Application.persistentDataPath + this.folder + "/" + pngTitle;
			if (!Directory.Exists(Application.persistentDataPath + this.folder))
			{
				Directory.CreateDirectory(Application.persistentDataPath + this.folder);
			}
			byte[] imageBytes = www.downloadHandler.data;
			File.WriteAllBytes(fullName, imageBytes);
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
			string @string = PlayerPrefs.GetString(this.FILENAME_IMG_ADS);
			string texting = Application.persistentDataPath + this.folder + "/" + @string;
			// An empty name means the last reply had no promotion.
			if (@string.Length == 0 || !File.Exists(texting))
			{
				return;
			}
			byte[] data = File.ReadAllBytes(texting);
			Texture2D texture2D = new Texture2D(1, 1);
			texture2D.LoadImage(data);
			if (texture2D.width <= 0 || texture2D.height <= 0)
			{
				return;
			}
			// The target Image is found by position: the first child of the first child.
			Image component = base.transform.GetChild(0).GetChild(0).GetComponent<Image>();
			component.sprite = Sprite.Create(texture2D, new Rect(0f, 0f, (float)texture2D.width, (float)texture2D.height), new Vector2(0f, 0f), 100f);
			float num = (float)Screen.width;
			float num2 = (float)Screen.height;
			// Fits the image into a 1080-wide reference at the screen's aspect. On a 1080x1920
			// screen, a 540x600 image scales by 2 to 1080x1200.
			float num3 = 1080f / (float)texture2D.width;
			float num4 = 1080f * num2 / (num * (float)texture2D.height);
			if (num3 * (float)texture2D.height <= 1080f * num2 / num)
			{
				component.GetComponent<RectTransform>().sizeDelta = new Vector2(1080f, (float)texture2D.height * num3);
			}
			else
			{
				// Too tall at full width, so it fits the full reference height and keeps the
				// aspect. On a 1080x1920 screen, 540x1200 scales by 1.6 to 864x1920.
				component.GetComponent<RectTransform>().sizeDelta = new Vector2(num4 * (float)texture2D.width, 1080f * num2 / num);
			}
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
		// Does nothing until a promotion link has been saved.
		if (PlayerPrefs.HasKey(this.LINK_ADS))
		{
			GameHelper.OpenUrl(PlayerPrefs.GetString(this.LINK_ADS));
			this.dialogAds.SetActive(false);
		}
	}
}
