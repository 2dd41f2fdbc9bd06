using System.Diagnostics;
using System.Linq;

namespace VALNEVIK.Huxley.Utilities
{
    public static class ExceptionStackFrameHelper
    {
        /// <summary>
        /// The first <paramref name="count"/> frames of an exception's trace, i.e. those nearest the throw.
        /// </summary>
        public static StackFrame[] GetInnerMostFrames(StackTrace stackTrace, int count)
        {
            return (stackTrace.GetFrames() ?? new StackFrame[0]).Take(count).ToArray();
        }
    }
}
