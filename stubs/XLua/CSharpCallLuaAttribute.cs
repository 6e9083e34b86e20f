// Stand-in for xLua (XLua): CSharpCallLuaAttribute.
using System;

namespace XLua
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
    public class CSharpCallLuaAttribute : Attribute
    {
    }
}
