/*
 * Serializable record holding only the level number copied from a FadeScreen.
 */
using UnityEngine;

[System.Serializable]
public class LevelInfo
{
    public int levelNo;

    public LevelInfo (FadeScreen level)
    {
        levelNo = level.levelNo;
    }
}
