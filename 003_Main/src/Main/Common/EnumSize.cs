/*
 * Holds the Enum.GetValues length for T, computed once per type.
 */
using System;

namespace Main.Common {
    public class EnumSize<T> where T : struct, IConvertible {
        public static int Count = Enum.GetValues(typeof(T)).Length;
    }
}
