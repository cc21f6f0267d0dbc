using System.Text;
using UnityEngine;
using LitJson;

namespace BaseSaveSystem
{
    /// <summary>
    /// Values of the base save: a JSON object text held in ProfileBase.cloudData. Absent keys read 0.
    /// </summary>
    public static class BaseSave
    {
        private static JsonData data;
        private static byte[] source;

        /// <summary>
        /// The save as JSON, read again whenever cloudData was replaced.
        /// </summary>
        public static JsonData Data
        {
            get
            {
                if (data == null || source != ProfileBase.cloudData)
                {
                    source = ProfileBase.cloudData;
                    if (source == null || source.Length == 0)
                    {
                        data = new JsonData();
                        data.SetJsonType(JsonType.Object);
                    }
                    else
                        data = JsonMapper.ToObject(Encoding.UTF8.GetString(source));
                }
                return data;
            }
        }

        /// <summary>
        /// Writes the values back into ProfileBase.cloudData.
        /// </summary>
        public static void Write()
        {
            ProfileBase.cloudData = source = Encoding.UTF8.GetBytes(Data.ToJson());
        }

        public static float GetFloat(string key)
        {
            return Data.ContainsKey(key) ? float.Parse(Data[key].ToString()) : 0f;
        }

        public static int GetInt(string key)
        {
            return Data.ContainsKey(key) ? int.Parse(Data[key].ToString()) : 0;
        }

        /// <summary>
        /// write false leaves cloudData to a later write.
        /// </summary>
        public static void SetInt(string key, int value, bool write = true)
        {
            Data[key] = value;
            if (write)
                Write();
        }

        public static void SetFloat(string key, float value, bool write = true)
        {
            Data[key] = (double)value;
            if (write)
                Write();
        }

        /// <summary>
        /// Kept as an array [x, y, z].
        /// </summary>
        public static void SetPosition(string key, Vector3 value)
        {
            JsonData position = new JsonData();
            position.Add((double)value.x);
            position.Add((double)value.y);
            position.Add((double)value.z);
            Data[key] = position;
            Write();
        }

        public static Vector3 GetPosition(string key)
        {
            if (!Data.ContainsKey(key))
                return Vector3.zero;
            JsonData p = Data[key];
            return new Vector3(float.Parse(p[0].ToString()), float.Parse(p[1].ToString()), float.Parse(p[2].ToString()));
        }
    }
}
