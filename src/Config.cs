/*
 * Static settings read across the game: ad app and unit ids per network, the Firebase database
 * URL, store and leaderboard ids, and values for the star currency. They are plain mutable static
 * fields, so any code can reassign them at runtime.
 */
using UnityEngine;
public class Config{

    public static string ADMOB_ID_APP = "";
    public static string ADMOB_BANNER = "";
    public static string ADMOB_FULL = "";
    public static string ADMOB_REWARD = "";

    public static string FB_ID_APP = "";
    public static string FB_BANNER = "";
    public static string FB_FULL = "";
    public static string FB_REWARD = "";

    public static string UNITY_ID_APP = "";

    public static string FIREBASE_URL = "";
    public static string LINK_APP = "https://play.google.com/store/apps/details?id=com.snake.freemobile.space";

    public static int DAY_RW_END = 194;
    public static string GAMEID = "270";
    public static int VERSION = 102;

    public static string PLATFORM = "ANDROID";
    public static string LEADER_ID = "com.snake.freemobile.space.highscore";

    public static string SOUND_GET_STAR = "GetStar";
    public static int RATE_STARS = 5;
    /// <summary>
    /// IAPManager writes the star total under the literal text "Stars", so changing this value
    /// alone would make the two disagree.
    /// </summary>
    public static string KEY_STARS = "Stars";

}
