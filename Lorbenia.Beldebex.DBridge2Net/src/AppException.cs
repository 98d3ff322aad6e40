/*
 * Exception that carries an arbitrary code object and an optional data payload along with a
 * message and cause, and reports the fixed Type string to GenericException.
 */
using Lorbenia.Beldebex.DBridge2Net;
using System;

namespace Lorbenia.Beldebex.DBridge2Net {

    public class AppException : GenericException {

        public static readonly string Type = "sk.lorbenia.dbridge2.AppException";
        
        private object code;
        private object data;

        public AppException() : this(null, null, null, null) {}

        /// <summary>
        /// Reuses the cause's message; code and data stay null.
        /// </summary>
        public AppException(Exception cause) : this(null, cause.Message, null, cause) {}

        public AppException(object code, string message) : this(code, message, null, null) {}

        public AppException(object code, string message, Exception cause) : this(code, message, null, cause) {}

        public AppException(object code, string message, object data) : this(code, message, data, null) {}

        /// <summary>
        /// Every other constructor ends here; code and data are stored as given, including null.
        /// </summary>
        public AppException(object code, string message, object data, Exception cause) : base(Type, message, cause) {
            this.code = code;
            this.data = data;
        }

        public object GetCode() {
            return code;
        }

        public object GetData() {
            return data;
        }

        public override string ToString() {
            // A null code prints as empty parentheses, e.g. "...AppException: () some text".
            return this.GetType().FullName + ": (" + (code == null ? null : code.ToString()) + ")" + (this.Message != null ? " " + this.Message : "");
        }
    }
}
