/*
 * Holds an optional string value that is null from the public constructor and set only through the
 * internal one.
 */
using Lorbenia.Beldebex.DBridge2Net;

namespace Lorbenia.Beldebex.DBridge2Net {
    public class Origin {

        private string value = null;

        public Origin() {
            value = null;
        }

        internal Origin(string value) {
            this.value = value;
        }

        public string GetValue() {
            return value;
        }
    }
}
