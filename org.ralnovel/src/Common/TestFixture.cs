using System;
using System.Diagnostics;

namespace org.ralnovel.Common {

    public sealed class TestFixture {

        private TestFixture() { }

        /// <summary>
        /// Blindly dumps the Namespace.Classname of the calling method.
        /// Call this method at the top of your Main method.
        /// </summary>
        public static void WriteSummary() {
            // Frame 1 is the caller of this method. The frame is captured here, not in the private
            // overload, where the same offset would point at this method instead.
            StackFrame stackFrame = new StackFrame(1, false);
            WriteSummary(String.Empty, stackFrame);
        }

        /// <summary>
        /// Blindly writes the Namespace.Classname of the calling method, and the summary.
        /// Call this method at the top of your Main method.
        /// </summary>
        /// <param name="summaryText">Summary of the test.</param>
        public static void WriteSummary(string summaryText) {
            StackFrame stackFrame = new StackFrame(1, false);
            WriteSummary(summaryText, stackFrame);
        }

        private static void WriteSummary(string summaryText, StackFrame stackFrame) {
            Console.WriteLine("______________________________________________________________________________");
            Console.WriteLine("TestFixture: \r\n\t{0}", stackFrame.GetMethod().DeclaringType.FullName.ToString());
            // The Summary line is written only when some text was given.
            if (summaryText != String.Empty) {
                Console.WriteLine("Summary: \r\n\t{0}", summaryText);
            }
        }
    }
}
