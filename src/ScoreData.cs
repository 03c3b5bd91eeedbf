/// <summary>
/// Keeps the player's score in score.rag under persistentDataPath, serialized as a ScoreInfo.
/// </summary>
public static class ScoreData
{
    public static void SaveScore(PlayerController player)
    {
        SaveFile.Save("score.rag", new ScoreInfo(player));
    }

    /// <summary>
    /// No file counts as a score of 0.
    /// </summary>
    public static int LoadScore()
    {
        ScoreInfo data = SaveFile.Load<ScoreInfo>("score.rag");
        return data == null ? 0 : data.score;
    }
}

/// <summary>
/// Saved form of the score; copies only the score from PlayerController.
/// </summary>
[System.Serializable]
public class ScoreInfo
{
    public int score;

    public ScoreInfo(PlayerController player)
    {
        score = player.score;
    }
}
