// Stand-in for xLua's code-generation attributes (XLua.HotfixAttribute, XLua.LuaCallCSharpAttribute)
// and their flag enums. Here they only mark types and members; nothing reads them to generate code.
// Not the real library.
using System;

namespace XLua
{
    /// <summary>How a hotfixed type is patched.</summary>
    public enum HotfixFlag
    {
        /// <summary>The patch keeps no per-instance Lua state.</summary>
        Stateless = 1,
    }

    /// <summary>Marks a class whose methods Lua may replace at run time.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class HotfixAttribute : Attribute
    {
        /// <summary>No flag given (the value 0).</summary>
        public HotfixAttribute()
        {
        }

        public HotfixAttribute(HotfixFlag flag)
        {
            Flag = flag;
        }

        public HotfixFlag Flag { get; }
    }

    /// <summary>Which code generation a Lua-callable member gets.</summary>
    public enum GenFlag
    {
        /// <summary>None: reached through reflection only.</summary>
        No = 0,
    }

    /// <summary>Marks a class or member that Lua code may call.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, Inherited = false)]
    public sealed class LuaCallCSharpAttribute : Attribute
    {
        public LuaCallCSharpAttribute(GenFlag flag)
        {
            Flag = flag;
        }

        public GenFlag Flag { get; }
    }
}
