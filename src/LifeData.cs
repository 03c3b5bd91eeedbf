/// <summary>
/// Keeps the lives lost in life.rag under persistentDataPath, serialized as a LifeInfo.
/// </summary>
public static class LifeData
{
    public static void SaveLife(PlayerController player)
    {
        SaveFile.Save("life.rag", new LifeInfo(player));
    }

    /// <summary>
    /// No file counts as no lives lost.
    /// </summary>
    public static int LoadLife()
    {
        LifeInfo data = SaveFile.Load<LifeInfo>("life.rag");
        return data == null ? 0 : data.life;
    }
}

/// <summary>
/// Saved form of the lives lost; copies only life from PlayerController.
/// </summary>
[System.Serializable]
public class LifeInfo
{
    public int life;

    public LifeInfo(PlayerController player)
    {
        life = player.life;
    }
}
