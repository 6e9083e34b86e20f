// Stand-in for the Unity engine: JsonUtility, handed on to Newtonsoft.Json; text that is no JSON
// object throws ArgumentException, as Unity's does.
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T FromJson<T>(string json)
        {
            try
            {
                T result = JsonConvert.DeserializeObject<T>(json);
                if (result == null) throw new ArgumentException("JSON parse error: The document is empty.");
                return result;
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
        }
    }
}
