// Stand-in for xLua (XLua): LuaTable on a MoonSharp table. Get<T> turns a Lua table into a
// Dictionary<string, V> and a Lua function into the delegate type asked for; nil gives null.
using System;
using System.Collections;
using MoonSharp.Interpreter;

namespace XLua
{
    public class LuaTable
    {
        private readonly Table table;

        internal LuaTable(Table table)
        {
            this.table = table;
        }

        public T Get<T>(string key)
        {
            DynValue value = table.Get(key);
            Type type = typeof(T);
            if (value.IsNil()) return default(T);
            if (value.Type == DataType.Function && typeof(Delegate).IsAssignableFrom(type))
            {
                return (T)(object)LuaEnv.ToDelegate(type, value.Function);
            }
            if (value.Type == DataType.Table && type.IsGenericType && typeof(IDictionary).IsAssignableFrom(type))
            {
                var dictionary = (IDictionary)Activator.CreateInstance(type);
                Type[] arguments = type.GetGenericArguments();
                foreach (TablePair pair in value.Table.Pairs)
                {
                    dictionary[pair.Key.ToObject(arguments[0])] = Convert.ChangeType(pair.Value.ToObject(), arguments[1]);
                }
                return (T)dictionary;
            }
            return value.ToObject<T>();
        }
    }
}
