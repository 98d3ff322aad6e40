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
    public class RegistrationListCompletedEventArgs : AsyncCompletedEventArgs
    {

        private object[] results;

        internal RegistrationListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public RegistrationListResult Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((RegistrationListResult)(this.results[0]));
            }
        }
    }
}
