/*
 * Times a block of code and prints start and end lines to the console. Each line names the calling
 * method, an optional label and a nesting depth. New builds an instance and starts it, and Dispose
 * prints the elapsed milliseconds and lowers the depth, so a using block fits it. The depth is one
 * static counter shared by every instance, raised in the constructor.
 */
using System;
using System.Diagnostics;

namespace org.ralnovel.Common {

    public class TestTimer : IDisposable {
        private DateTime _startTime;

        private StackFrame _stackFrame;
        private string _methodName;
        private string _label;

        public static TestTimer New() {
            return _new(string.Empty);
        }

        public static TestTimer New(string label) {
            return _new(label);
        }

        private static TestTimer _new(string label) {
            TestTimer result = new TestTimer(label);
            // Offset 3 skips start, _new and New, so the recorded frame is New's caller.
            result.start(3);
            return result;
        }

        private TestTimer(string label) {
            this._label = label;
            _depth++;
        }

        public void Start() {
            // Offset 2 skips start and Start, naming Start's caller.
            this.start(2);
        }

        internal void start(int stackFrameOffset) {
            _stackFrame = new StackFrame(stackFrameOffset, false);
            _methodName = _stackFrame.GetMethod().DeclaringType.ToString() + "::" + _stackFrame.GetMethod().Name + "()";
            if (_label != String.Empty) { _methodName = _methodName + "  `" + this._label + "`"; }
            _startTime = DateTime.Now;
            Console.WriteLine(this.indent() + ">{0} {1}", _depth.ToString(), _methodName);
        }

        private string indent() {
            return Text.Fill("--", _depth);
        }
        
        public void Dispose() {
            DateTime endTime = DateTime.Now;
            TimeSpan processingTime = new TimeSpan(endTime.Ticks - _startTime.Ticks);

            Console.WriteLine(this.indent() + ">{0} {1} [{2} milliseconds]", _depth.ToString(), this._methodName, processingTime.TotalMilliseconds);
            _depth--;
        }

        /// <summary>
        /// Nested timers raise the depth, which deepens the indent and the printed level.
        /// </summary>
        private static int _depth = 0;
    }
}
