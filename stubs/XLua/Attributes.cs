// Stand-in for xLua (XLua): the attributes that mark what Lua and C# may call of each other. The
// stand-in reaches every type by reflection, so only CSharpCallLua lists are read.
using System;

namespace XLua
{
    public enum GenFlag
    {
        No,
        GCOptimize,
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
    public class CSharpCallLuaAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
    public class LuaCallCSharpAttribute : Attribute
    {
        public LuaCallCSharpAttribute(GenFlag flag = GenFlag.No)
        {
        }
    }
}
