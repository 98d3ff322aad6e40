/*
 * Base exception that carries a type string naming its kind and, at most once, a stack trace text
 * received from the remote side.
 */
using Lorbenia.Beldebex.DBridge2Net;
using System;

namespace Lorbenia.Beldebex.DBridge2Net {

    public class GenericException : System.SystemException {

        private readonly string type;
        private string remoteStackTrace;

        public GenericException(string type, string message) : this(type, message, null) {}

        public GenericException(string type, string message, System.Exception cause) : base(message, cause) {
            this.type = type;
        }

        public string GetTypeString() {
            return type;
        }

        /// <summary>
        /// Once a non-null trace has been set, any further call throws InvalidOperationException,
        /// even with the same text.
        /// </summary>
        public void InitRemoteStackTrace(string remoteStackTrace) {
            if (this.remoteStackTrace != null) {
                throw new System.InvalidOperationException("Remote stack trace is already set");
            }
            this.remoteStackTrace = remoteStackTrace;
        }

        public string GetRemoteStackTrace() {
            return remoteStackTrace;
        }

        public override string ToString() {
            // Shows the type string in parentheses, where the subclasses show their code.
            return this.GetType().FullName + ": (" + type + ")" + (this.Message != null ? " " + this.Message : "");
        }
    }
}
