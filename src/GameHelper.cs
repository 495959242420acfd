/*
 * Static helpers that open URLs, report the UI language, and call static methods of the Android
 * Java class com.helper.GameHelper for sharing, leaderboards and banner size. Each native call
 * creates a new AndroidJavaClass, so those helpers work only on Android with that class in the
 * build.
 */
using UnityEngine;

public class GameHelper
{
    public static void OpenUrl(string url)
    {
        Application.OpenURL(url);
    }
    public static string GetLanguage()
    {
        // Any system language other than Vietnamese yields "EN".
        if (Application.systemLanguage == SystemLanguage.Vietnamese)
        {
            return "VI";
        }
        return "EN";
    }
    public static void ShareApp(string url)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.helper.GameHelper");
        jc.CallStatic("ShareText", url);
    }
    // authen Leadboard
    public static void authenLeaderboard(string idLeaderboard)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.helper.GameHelper");
        jc.CallStatic("authenLeaderboard", idLeaderboard);
    }
    public static void GetLeardBoard()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.helper.GameHelper");
        jc.CallStatic("ShowLeaderboard");
    }
    // summit score
    public static void SumitScore(int score,string idLeaderboard)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.helper.GameHelper");
        jc.CallStatic("SubmitScore", score, idLeaderboard);
    }
    //lấy width banner
    public static int GetWidthBanner()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.helper.GameHelper");
        // The Java method name is passed as text and must match the Java side exactly as spelled
        // here, not the C# method name.
        return jc.CallStatic<int>("GetWithBanner");
    }
    // lấy height banner
    public static int GetHeightBanner()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.helper.GameHelper");
        return jc.CallStatic<int>("GetHeighBanner");
    }
}
