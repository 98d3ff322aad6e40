/*
 * Exception with a string code for bridge failures. It fills in a default code and message when
 * they are missing. The DB and DL constants are the known codes, and callers compare them with
 * GetCode() by string equality, as the client and server loops do with DB_CONNECTION_CLOSED.
 */
using Lorbenia.Beldebex.DBridge2Net;

namespace Lorbenia.Beldebex.DBridge2Net {

    public class DBridgeException : GenericException {

        public static readonly string Type = "sk.lorbenia.dbridge2.DBridgeException";
        public static readonly string DB_GENERAL_ERROR = "DB200";
        public static readonly string DB_CONNECTION_CLOSED = "DB204";
        public static readonly string DB_PLATFORM_NOT_SUPPORTED = "DB205";
        public static readonly string DB_EXTENSION_NOT_FOUND = "DB206";
        public static readonly string DB_DLAUNCHER2_NOT_FOUND = "DB207";
        public static readonly string DB_IE_PROTECTED_MODE_ENABLED = "DB208";
        public static readonly string DB_UNKNOWN_APPLICATION = "DB209";
        public static readonly string DB_UNKNOWN_METHOD = "DB210";
        public static readonly string DB_UNSUPPORTED_PROTOCOL = "DB211";
         
        public static readonly string DL_SUCCESS = "DL0";
        public static readonly string DL_CANCELLED = "DL63";
        public static readonly string DL_GENERAL_ERROR = "DL62";
        public static readonly string DL_APP_CRASHED = "DL61";
        public static readonly string DL_APP_NOT_AVAIABLE = "DL60";
        public static readonly string DL_APP_ACTION_NOT_AVAIABLE = "DL59";
        public static readonly string DL_JAVA_NOT_FOUND = "DL58";

        /// <summary>
        /// Never null after construction.
        /// </summary>
        private string code;
        private object data;

        public DBridgeException() : this(null, null, null, null) {}

        public DBridgeException(System.Exception cause) : this(null, null, null, cause) {}

        public DBridgeException(string code) : this(code, null, null, null) {}

        public DBridgeException(string code, System.Exception cause) : this(code, null, null, cause) {}

        public DBridgeException(string code, string message) : this(code, message, null, null) {}

        public DBridgeException(string code, string message, object data) : this(code, message, data, null) {}

        public DBridgeException(string code, string message, System.Exception cause) : this(code, message, null, cause) {}

        /// <summary>
        /// A null code becomes DB_GENERAL_ERROR. A null message is looked up from the code as it
        /// was passed in, so code DB204 with no message yields "D.Bridge connection closed".
        /// </summary>
        public DBridgeException(string code, string message, object data, System.Exception cause) : base(Type, message == null ? getDefaultMessage(code) : message, cause) {
            if (code == null) {
                this.code = DB_GENERAL_ERROR;
            } else {
                this.code = code;
            }
            this.data = data;
        }

        /// <summary>
        /// Only DB200, DB204 and DB207 have their own texts; any other code, e.g. DB211, gives
        /// "Unknown error: DB211".
        /// </summary>
        private static string getDefaultMessage(string code) {
            if (DB_GENERAL_ERROR.Equals(code)) {
                return "General error";
            }
            if (DB_CONNECTION_CLOSED.Equals(code)) {
                return "D.Bridge connection closed";
            }
            if (DB_DLAUNCHER2_NOT_FOUND.Equals(code)) {
                return "D.Launcher 2 installation not found";
            }
            return "Unknown error: " + code;
        }

        public string GetCode() {
          return this.code;
        }

        public object GetData() {
            return data;
        }

        public override string ToString() {
            // Prints the class name, the code in parentheses and the message, e.g.
            // "...DBridgeException: (DB207) D.Launcher 2 not found".
            return this.GetType().FullName + ": (" + this.code + ")" + (this.Message != null ? " " + this.Message : "");
        }
    }
}
