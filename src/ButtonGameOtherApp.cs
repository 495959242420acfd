using System;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Promotion button for another game: shows a cached image and opens the game's link on click.
/// </summary>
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
		byte[] bytes = Encoding.UTF8.GetBytes(this.image);
		string text = Convert.ToBase64String(bytes).Replace('/', '_');
		string text2 = Application.persistentDataPath + this.folder + "/" + text;
		if (!File.Exists(text2))
		{
			// Not cached yet, so download it, save it, then show it.
			base.StartCoroutine(this.LoadImage(this.image));
		}
		else
		{
			this.ReadImage(text2);
		}
	}

	private IEnumerator LoadImage(string image)
	{
		using UnityWebRequest www = UnityWebRequest.Get(image);
		yield return www.SendWebRequest();
		// On failure nothing is saved and the button keeps its current sprite.
		if (www.isNetworkError || www.isHttpError)
		{
		}
		else
		{
			byte[] bytes = Encoding.UTF8.GetBytes(image);
			string text = Convert.ToBase64String(bytes).Replace('/', '_');
			string text2 = Application.persistentDataPath + this.folder + "/" + text;
			if (!Directory.Exists(Application.persistentDataPath + this.folder))
			{
				Directory.CreateDirectory(Application.persistentDataPath + this.folder);
			}
			byte[] data = www.downloadHandler.data;
			File.WriteAllBytes(text2, data);
			this.ReadImage(text2);
		}
		yield break;
	}

	private void ReadImage(string fullName)
	{
		if (!Directory.Exists(Application.persistentDataPath + this.folder))
		{
			return;
		}
		byte[] data = File.ReadAllBytes(fullName);
		Texture2D texture2D = new Texture2D(1, 1);
		texture2D.LoadImage(data);
		// Skips data that decodes to no pixels.
		if (texture2D.width <= 0 || texture2D.height <= 0)
		{
			return;
		}
		// Pivot is bottom-left, at 100 pixels per unit.
		base.GetComponent<Image>().sprite = Sprite.Create(texture2D, new Rect(0f, 0f, (float)texture2D.width, (float)texture2D.height), new Vector2(0f, 0f), 100f);
	}
}
