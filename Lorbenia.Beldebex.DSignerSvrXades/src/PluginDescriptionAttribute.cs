/*
 * Declares an attribute, allowed only on classes, that attaches a description string to the class
 * it marks.
 */
using System;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugin {
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginDescriptionAttribute : Attribute {
        private string description;
        public PluginDescriptionAttribute(string description) {
            this.description = description;
        }

        public string Description {
            get {
                return description;
            }

            // The public setter lets usages also pass Description as a named attribute argument.
            set {
                description = value;
            }
        }
    }
}
