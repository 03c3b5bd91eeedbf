using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

/// <summary>
/// Writes and reads one serialized info object in a file under persistentDataPath, the way LevelData
/// keeps save.rag; used by ScoreData and LifeData.
/// </summary>
static class SaveFile
{
    public static void Save(string fileName, object data)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream stream = new FileStream(Application.persistentDataPath + "/" + fileName, FileMode.Create);
        formatter.Serialize(stream, data);
        stream.Close();
    }

    /// <summary>
    /// Returns null when there is no file; a file holding any other type than T throws a
    /// SerializationException.
    /// </summary>
    public static T Load<T>(string fileName) where T : class
    {
        string path = Application.persistentDataPath + "/" + fileName;
        if (!File.Exists(path))
        {
            return null;
        }
        BinaryFormatter formatter = new BinaryFormatter();
        formatter.Binder = new OnlyBinder<T>();
        using FileStream stream = new FileStream(path, FileMode.Open);
        return formatter.Deserialize(stream) as T;
    }

    private sealed class OnlyBinder<T> : SerializationBinder
    {
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(T).FullName)
            {
                return typeof(T);
            }
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }
}
