/*
 * Singleton that gives AdsManager the order in which ad networks are tried, as two arrays of
 * network codes. The arrays start with a built-in order and are replaced from the Realtime
 * Database node game_config/android, first by a one-time read and then on every change. A
 * dependency failure or a failed read resets them to that default. Start waits 0.2 s before
 * checking Firebase, and AdsManager reads the arrays after one second, so whatever is present at
 * that moment drives preloading.
 */
using Firebase;
using Firebase.Database;
using Firebase.Unity.Editor;
using System;
using System.Collections.Generic;
using UnityEngine;
public class FirebaseManager : Singleton<FirebaseManager>
{
    string keyConfig = "game_config";
    string keyPlatform = "android";

    string keyFull = "step_show_ads";
    string keyReward = "step_show_gift";


    [HideInInspector]
    public string[] arrStringFull = { "1", "0" };
    [HideInInspector]
    public string[] arrStringReward = { "1", "0" };

    DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else if (instance != null)
            Destroy(gameObject);
    }
    // Use this for initialization
    void Start()
    {
        Invoke("CallAfterSecond", 0.2f);
    }
    void CallAfterSecond()
    {
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            dependencyStatus = task.Result;
            if (dependencyStatus == DependencyStatus.Available)
            {
                InitializeFirebaseDatabase();
            }
            else
            {
                arrStringFull = new string[] { "1", "0" };
                arrStringReward = new string[] { "1", "0" };
            }
        });
    }
    void InitializeFirebaseDatabase()
    {
        FirebaseApp app = FirebaseApp.DefaultInstance;
        FirebaseEditorExtensions.SetEditorDatabaseUrl(app, Config.FIREBASE_URL);

        // Set this before calling into the realtime database.
        if (app.Options.DatabaseUrl != null)
        {
            // When the app options carry their own database URL, it replaces the one from Config
            // set just above.
            FirebaseEditorExtensions.SetEditorDatabaseUrl(app, app.Options.DatabaseUrl);
        }
        FirebaseDatabase.DefaultInstance
                .GetReference(keyConfig).Child(keyPlatform)
            .GetValueAsync().ContinueWith(task =>
        {
            if (task.IsFaulted)
            {
                // Handle error
                arrStringFull = new string[] { "1", "0" };
                arrStringReward = new string[] { "1", "0" };
            }
            else if (task.IsCompleted)
            {
                // Do something with the valid result
                DataSnapshot snapshot = task.Result;
                // The node is read as a map holding both keys. Each value is a comma-separated
                // list, so "0,1,2" becomes {"0","1","2"}, while spaces are kept: "1, 0" gives "
                // 0", which matches no network code.
                var result = (Dictionary<string, System.Object>)snapshot.Value;

                arrStringFull = result[keyFull].ToString().Split(',');
                arrStringReward = result[keyReward].ToString().Split(',');
            }
        });

        FirebaseDatabase.DefaultInstance
            .GetReference(keyConfig).Child(keyPlatform)
            .ValueChanged += HandleValueChanged;
    }

    void HandleValueChanged(object sender, ValueChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            // On a listener error the previous arrays stay in use.
            return;
        }
        // Do something with the data in args.Snapshot
        DataSnapshot snapshot = args.Snapshot;
        var result = (Dictionary<string, System.Object>)snapshot.Value;

        arrStringFull = result[keyFull].ToString().Split(',');
        arrStringReward = result[keyReward].ToString().Split(',');
    }



}
