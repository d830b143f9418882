/*
 * Exception for a member name absent from a source type; the name follows a fixed message.
 */
using System;

namespace org.ralnovel.Common {

    public class MissingSourceMemberException : ApplicationException {

        private const string DEFAULT_MESSAGE = "The member specified does not exist in the source type. ";

        public MissingSourceMemberException(string templateMemberName)
            : base(DEFAULT_MESSAGE + templateMemberName) { }
    }
}
