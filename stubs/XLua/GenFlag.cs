// Stand-in for xLua (XLua): GenFlag.

namespace XLua
{
    public enum GenFlag
    {
        No,
        GCOptimize,
    }
}
