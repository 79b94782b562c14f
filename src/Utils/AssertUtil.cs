namespace Agilent.SA.Utils
{
    using System.Diagnostics;

    /// <summary>
    /// Debug-only checks.
    /// </summary>
    public static class AssertUtil
    {
        /// <summary>
        /// Reports a failed condition in a debug build; does nothing in a release build.
        /// </summary>
        [Conditional("DEBUG")]
        public static void DebugAssert(string tag, bool condition)
        {
            DebugAssert(tag, condition, string.Empty);
        }

        /// <summary>
        /// Reports a failed condition with a message in a debug build.
        /// </summary>
        [Conditional("DEBUG")]
        public static void DebugAssert(string tag, bool condition, string message)
        {
            if (!condition)
            {
                Trace.WriteLine(tag + ": " + message);
            }
        }

        /// <summary>
        /// Reports a failed condition with a formatted message in a debug build.
        /// </summary>
        [Conditional("DEBUG")]
        public static void DebugAssert(string tag, bool condition, string format, params object[] args)
        {
            DebugAssert(tag, condition, string.Format(format, args));
        }
    }
}
