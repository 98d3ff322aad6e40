// The update service's answer, from 045's Utils/Reference.cs (whose service proxy this part has in VisualizationsUpdaterService.cs).
namespace Lorbenia.Beldebex.DViewer.Utils {
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.lorbenia.sk/")]
    public partial class UpdateResult {
        
        /// <summary>
        /// XmlSerializer maps each public property to an element of the same name in the namespace
        /// set on the type, so renaming a property changes what is read from the service.
        /// ResultCode is an int, so when its element is absent it reads as 0.
        /// </summary>
        private int resultCodeField;
        
        private string resultMessageField;

        private string versionField;

        /// <summary>
        /// The class only stores this string and does no decoding or checking of its contents.
        /// </summary>
        private string visualizationsZipB64Field;
        
        /// <remarks/>
        public int ResultCode {
            get {
                return this.resultCodeField;
            }
            set {
                this.resultCodeField = value;
            }
        }
        
        /// <remarks/>
        public string ResultMessage {
            get {
                return this.resultMessageField;
            }
            set {
                this.resultMessageField = value;
            }
        }
        
        /// <remarks/>
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        /// <remarks/>
        public string VisualizationsZipB64 {
            get {
                return this.visualizationsZipB64Field;
            }
            set {
                this.visualizationsZipB64Field = value;
            }
        }
    }
}
