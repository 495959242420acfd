/*
 * Downloads a list of other apps and hands it to the menu. Start calls ProcessOtherApp after half
 * a second, and it returns at once while a request runs or when LevelGame already holds entries.
 * Otherwise it asks a status service first, or fetches the list directly when the show flag is set
 * or the week window has passed. The list request sets the flag, turns each JSON entry into a
 * ModelApp appended to LevelGame.listApp, and rebuilds the menu buttons when GameMenu exists.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using SimpleJSON;
using System.Text;
using System;

public class OtherApp : Singleton<OtherApp>
{

    /// <summary>
    /// PlayerPrefs key set to 1 once a list request has started.
    /// </summary>
    private static string KEYSHOWAPP = "_key_show_app";

    bool isProcessing = false;



    /// <summary>
    /// True while fewer than seven days have passed since day Config.DAY_RW_END of the year; e.g.
    /// with that day at 100, day 106 gives true and day 107 false.
    /// </summary>
    private bool checkInWeek()
    {

        var currentDay = System.DateTime.Now.DayOfYear;
        var diff = currentDay - Config.DAY_RW_END;
        if (diff >= 7)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns true, meaning the status check is needed, only when the flag is unset and
    /// checkInWeek holds.
    /// </summary>
    private bool checkRequestShow()
    {
        int showApp = 0;
        if (PlayerPrefs.HasKey(KEYSHOWAPP))
        {
            showApp = PlayerPrefs.GetInt(KEYSHOWAPP);
        }
        if (showApp == 1)
        {
            return false;
        }
        if (!checkInWeek())
        {
            return false;
        }
        return true;
    }

    IEnumerator requestCheckShow()
    {
        string URL = string.Format("http://status.example/status.php", Config.PLATFORM, GameHelper.GetLanguage(), Config.GAMEID, Config.VERSION);
        using UnityWebRequest www = UnityWebRequest.Get(URL);
        yield return www.SendWebRequest();
        if (www.isNetworkError || www.isHttpError)
        {
            isProcessing = false;
        }
        else
        {
            byte[] results = www.downloadHandler.data;
            string strData = Encoding.UTF8.GetString(results, 0, results.Length);
            JSONNode jdata = JSON.Parse(strData);
            int status = jdata["status"].AsInt;
            // Only status 1 leads on to the list request, and isProcessing stays true until that
            // request ends.
            if (status == 1)
            {
                StartCoroutine(requestListApp());
            }
            else
            {
                isProcessing = false;
            }
        }


    }

    IEnumerator requestListApp()
    {
        // Set before sending, so the flag stays even if the download fails.
        PlayerPrefs.SetInt(KEYSHOWAPP, 1);
        string URL = string.Format("http://apps.example:7982/MiniGame/service/getfreecoin?platform={0}&gameId={1}&lang={2}", Config.PLATFORM, Config.GAMEID, GameHelper.GetLanguage());
        using UnityWebRequest www = UnityWebRequest.Get(URL);
        yield return www.SendWebRequest();
        // Cleared whether or not the request succeeded, so a later ProcessOtherApp can try again.
        isProcessing = false;
        if (!www.isNetworkError && !www.isHttpError)
        {
            byte[] results = www.downloadHandler.data;
            string strData = Encoding.UTF8.GetString(results, 0, results.Length);
            JSONNode jdata = JSON.Parse(strData);
            JSONArray arrData = (JSONArray)jdata["list"];
            for (int i = 0, length = arrData.Count; i < length; i++)
            {
                ModelApp model = new ModelApp();
                model.name = arrData[i]["name"];
                model.link = arrData[i]["linkdown"];
                model.img = arrData[i]["linkpic"];
                LevelGame.Instance.listApp.Add(model);
            }
            if (GameMenu.Instance != null)
            {
                GameMenu.Instance.GeneratorOtherApps();
            }
        }
    }

    public void ProcessOtherApp()
    {
        if (isProcessing)
        {
            return;
        }
        if (LevelGame.Instance.listApp.Count > 0)
        {
            return;
        }
        isProcessing = true;
        if (!checkRequestShow())
        {
            StartCoroutine(requestListApp());
        }
        else
        {
            StartCoroutine(requestCheckShow());
        }

    }

    void Start()
    {
        Invoke("CallAfterSecond", 0.5f);
    }

    void CallAfterSecond()
    {
        ProcessOtherApp();
    }

    private string getLanguage()
    {
        if (Application.systemLanguage == SystemLanguage.Vietnamese)
        {
            return "VI";
        }
        return "EN";
    }

}
