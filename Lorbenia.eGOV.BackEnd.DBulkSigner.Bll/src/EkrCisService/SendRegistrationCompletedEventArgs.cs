using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.EkrCisService
{
    [GeneratedCode("System.Web.Services", "4.8.4084.0")]
    [DebuggerStepThrough()]
    public class SendRegistrationCompletedEventArgs : AsyncCompletedEventArgs
    {

        private object[] results;

        internal SendRegistrationCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public SendRegistrationResult Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((SendRegistrationResult)(this.results[0]));
            }
        }
    }
}
