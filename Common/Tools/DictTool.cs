/*
 * Dictionary lookup that returns a default instead of throwing on a missing key.
 */
using System.Collections.Generic;

namespace Common.Tools
{
    public class DictTool
    {
        // 泛型
        public static T2 GetValue<T1, T2>(IDictionary<T1, T2> dict, T1 key)
        {
            T2 result;
            if (dict.TryGetValue(key, out result))
                return result;
            // A missing key and a stored default value look the same to the caller.
            return default(T2);
        }
    }
}
