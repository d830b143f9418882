/*
 * A StringWriter whose reported Encoding can be chosen when it is built. Every base StringWriter
 * constructor is mirrored, with and without an extra Encoding argument, so callers that read the
 * writer's Encoding see the chosen one rather than the base default.
 */
using System;
using System.Text;
using System.IO;

namespace org.ralnovel.Common {
    
    /// <summary>
    /// This class overrides the StringWriter class. Its purpose is to specify the Encoding the writer reports.
    /// </summary>
    public class EncodedStringWriter : StringWriter {

        /// <summary>
        /// Null when a constructor without an Encoding was used, or when null was passed.
        /// </summary>
        private Encoding _encoding;

        public EncodedStringWriter() { }
        public EncodedStringWriter(IFormatProvider formatProvider) : base(formatProvider) { }
        public EncodedStringWriter(StringBuilder sb) : base(sb) { }
        public EncodedStringWriter(StringBuilder sb, IFormatProvider formatProvider) : base(sb, formatProvider) { }

        public EncodedStringWriter(Encoding encoding) {
            _encoding = encoding;
        }
        public EncodedStringWriter(IFormatProvider formatProvider, Encoding encoding) : base(formatProvider) { 
            _encoding = encoding;
        }
        
        public EncodedStringWriter(StringBuilder sb, Encoding encoding) : base(sb) {
            _encoding = encoding;
        }

        public EncodedStringWriter(StringBuilder sb, IFormatProvider formatProvider, Encoding encoding) : base(sb, formatProvider) {
            _encoding = encoding;
        }

        public override Encoding Encoding {
            // A null _encoding falls back to the base writer's Encoding.
            get { return this._encoding == null ? base.Encoding : this._encoding; }
        }
    }
}
