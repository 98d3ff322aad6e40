using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.EkrCisService
{
    [GeneratedCode("System.Web.Services", "4.8.4084.0")]
    [DebuggerStepThrough()]
    public class RegistrationGetCompletedEventArgs : AsyncCompletedEventArgs
    {

        private object[] results;

        internal RegistrationGetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public RegistrationDetailResult Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((RegistrationDetailResult)(this.results[0]));
            }
        }
    }
}
