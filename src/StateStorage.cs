/*
 * Saves values by key: each value is written as XML with XmlSerializer and kept as a string in
 * PlayerPrefs, which is saved to disk on every write. Fields marked XmlIgnore, such as CFurniture's
 * scene objects, are not saved.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using XLua;

[Hotfix]
public static class StateStorage
{
    public static bool HasKey(string Key)
    {
        return PlayerPrefs.HasKey(Key);
    }

    /// <summary>
    /// 保存数据: replaces whatever the key held.
    /// </summary>
    public static void SaveData<T>(string Key, T Value)
    {
        XmlSerializer Serializer = new XmlSerializer(typeof(T));
        using (StringWriter Writer = new StringWriter())
        {
            Serializer.Serialize(Writer, Value);
            PlayerPrefs.SetString(Key, Writer.ToString());
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 读取数据 saved under the key as the same type; callers check HasKey first.
    /// </summary>
    public static T LoadData<T>(string Key)
    {
        XmlSerializer Serializer = new XmlSerializer(typeof(T));
        using (StringReader Reader = new StringReader(PlayerPrefs.GetString(Key)))
        {
            return (T)Serializer.Deserialize(Reader);
        }
    }
}
