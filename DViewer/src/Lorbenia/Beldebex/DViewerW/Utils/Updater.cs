using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Lorbenia.Beldebex.DViewerW.Utils
{
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.1"), 
     DebuggerStepThroughAttribute, 
     SerializableAttribute(), 
     XmlTypeAttribute(Namespace="http://www.vendor.example/")]
    public partial class UpdateResult {
        
        private int resultCodeField;
        
        private string resultMessageField;
        
        private string versionField;
        
        private string visualizationsZipB64Field;
        
        public UpdateResult() {
        }
        
        public int ResultCode {
            get {
                return this.resultCodeField;
            }
            set {
                this.resultCodeField = value;
            }
        }
        
        public string ResultMessage {
            get {
                return this.resultMessageField;
            }
            set {
                this.resultMessageField = value;
            }
        }
        
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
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

[GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
public delegate void UpdateEventHandler(object sender, UpdateCompletedEventArgs e);
