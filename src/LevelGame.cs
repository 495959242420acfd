/*
 * Persistent singleton holding game state shared across scenes: a list of ModelApp entries, the
 * chosen Snake, the best score and a dialog flag. The first instance survives scene loads, and
 * later copies destroy their GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelGame : Singleton<LevelGame>
{
    public List<ModelApp> listApp = new List<ModelApp>();
    [HideInInspector]
    public Snake snake;
    [HideInInspector]
    public int bestScore;
    [HideInInspector]
    public bool isCheckDialog;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else if (instance != null)
            Destroy(gameObject);
    }
}
