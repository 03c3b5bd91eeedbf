/*
 * Saves and loads the player's level number as a binary file named save.rag under
 * Application.persistentDataPath. SaveLevel wraps a FadeScreen's levelNo in a LevelInfo and
 * overwrites the file on each call. LoadLevel returns 0 when the file does not exist, which the
 * menu treats as no saved progress. Otherwise it deserializes through LevelInfoBinder.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public static class LevelData
{
    public static void SaveLevel(FadeScreen level)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        string path = Application.persistentDataPath + "/save.rag";
        FileStream stream = new FileStream(path, FileMode.Create);

        LevelInfo data = new LevelInfo(level);

        formatter.Serialize(stream, data);
        stream.Close();
    }

    public static int LoadLevel()
    {
        string path = Application.persistentDataPath + "/save.rag";
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new LevelInfoBinder();
            using FileStream stream = new FileStream(path, FileMode.Open);

            LevelInfo data = formatter.Deserialize(stream) as LevelInfo;
            stream.Close();

            return data.levelNo;
        }
        else
        {
            return 0;
        }
    }

    //Only allows the save data type to be read back from the file
    private sealed class LevelInfoBinder : SerializationBinder
    {
        /// <summary>
        /// Accepts only LevelInfo's full type name. Any other type in the file throws
        /// SerializationException, which LoadLevel does not catch.
        /// </summary>
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(LevelInfo).FullName)
            {
                return typeof(LevelInfo);
            }
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }
}
