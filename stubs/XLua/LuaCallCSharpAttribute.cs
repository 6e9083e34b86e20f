// Stand-in for xLua (XLua): LuaCallCSharpAttribute.
using System;

namespace XLua
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
    public class LuaCallCSharpAttribute : Attribute
    {
        /// <summary>
        /// Ignores flag; xLua's attribute keeps it as Flag.
        /// </summary>
        public LuaCallCSharpAttribute(GenFlag flag = GenFlag.No)
        {
        }
    }
}
