/*
 * Shows a button for another app. SetParam gives it a link and an image URL, and a click opens the
 * link. Start fills the button's Image with that picture, which is cached under
 * persistentDataPath/Images. When the cached file exists it is read at once; otherwise LoadImage
 * downloads it, writes it there and then reads it. SetParam has to run before Start, since Start
 * uses the image URL.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ButtonGameOtherApp : MonoBehaviour
{
	[HideInInspector]
	public string link;

	[HideInInspector]
	public string image;

	private string folder = "/Images";

	public void SetParam(string link, string image)
	{
		this.link = link;
		this.image = image;
	}

	public void Onclick()
	{
		GameHelper.OpenUrl(this.link);
	}

	private void Start()
	{
		// The cache file name is the Base64 of the image URL, '/' written as '_' to keep it one
		// file name, so each URL maps to one file.
		// LoadImage builds the same name.
		string fileName = Convert.ToBase64String(Encoding.UTF8.GetBytes(this.image)).Replace('/', '_');
		string fullName = Application.persistentDataPath + this.folder + "/" + fileName;
		if (!File.Exists(fullName))
		{
			base.StartCoroutine(this.LoadImage(this.image));
		}
		else
		{
			this.ReadImage(fullName);
		}
	}

	private IEnumerator LoadImage(string image)
	{
		using UnityWebRequest www = UnityWebRequest.Get(image);
		yield return www.SendWebRequest();
		// On a failed request nothing is written or shown, the button keeps its current sprite,
		// and with no cache file a later start downloads again.
		if (www.isNetworkError || www.isHttpError)
		{
		}
		else
		{
			string fileName = Convert.ToBase64String(Encoding.UTF8.GetBytes(image)).Replace('/', '_');
			string fullName = Application.persistentDataPath + this.folder + "/" + fileName;
			// WriteAllBytes needs the folder to exist, so it is created first.
			if (!Directory.Exists(Application.persistentDataPath + this.folder))
			{
				Directory.CreateDirectory(Application.persistentDataPath + this.folder);
			}
			File.WriteAllBytes(fullName, www.downloadHandler.data);
			this.ReadImage(fullName);
		}
		yield break;
	}

	private void ReadImage(string fullName)
	{
		if (!Directory.Exists(Application.persistentDataPath + this.folder))
		{
			return;
		}
		// LoadImage resizes this placeholder texture to the decoded picture.
		Texture2D texture2D = new Texture2D(1, 1);
		texture2D.LoadImage(File.ReadAllBytes(fullName));
		if (texture2D.width <= 0 || texture2D.height <= 0)
		{
			return;
		}
		// The sprite spans the whole texture, with its pivot at the bottom-left corner, at 100
		// pixels per unit.
		base.GetComponent<Image>().sprite = Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), new Vector2(0f, 0f), 100f);
	}
}
