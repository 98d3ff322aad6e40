// Result and completed-event types of the EKR web service client (PortalService) that the
// generated files name but do not hold. Each result carries the Code and Description pair that
// every result of the service has; no caller reads further members.
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.EkrCisService
{
    /// <summary>
    /// XmlSerializer maps this type to the given namespace, so changing the namespace or a property
    /// name stops responses from deserializing.
    /// </summary>
    [Serializable()]
    [XmlType(Namespace = "http://ekr.colnasprava.sk/")]
    public class LoginResult
    {
        /// <summary>
        /// Public get/set properties and the implicit parameterless constructor are what
        /// XmlSerializer needs to fill the object.
        /// </summary>
        public int Code { get; set; }

        public string Description { get; set; }
    }

    /// <summary>
    /// This has the same members as LoginResult but stays a separate type because each maps to its
    /// own XML type name.
    /// </summary>
    [Serializable()]
    [XmlType(Namespace = "http://ekr.colnasprava.sk/")]
    public class DocumentListResult
    {
        public int Code { get; set; }

        public string Description { get; set; }
    }

    [Serializable()]
    [XmlType(Namespace = "http://ekr.colnasprava.sk/")]
    public class DocumentDetailResult
    {
        public int Code { get; set; }

        public string Description { get; set; }
    }

    [Serializable()]
    [XmlType(Namespace = "http://ekr.colnasprava.sk/")]
    public class ObjectListResult
    {
        public int Code { get; set; }

        public string Description { get; set; }
    }

    [Serializable()]
    [XmlType(Namespace = "http://ekr.colnasprava.sk/")]
    public class ObjectDetailResult
    {
        public int Code { get; set; }

        public string Description { get; set; }
    }

    [Serializable()]
    [XmlType(Namespace = "http://ekr.colnasprava.sk/")]
    public class ConsignmentListResult
    {
        public int Code { get; set; }

        public string Description { get; set; }
    }

    [Serializable()]
    [XmlType(Namespace = "http://ekr.colnasprava.sk/")]
    public class ConsignmentDetailResult
    {
        public int Code { get; set; }

        public string Description { get; set; }
    }

    [Serializable()]
    [XmlType(Namespace = "http://ekr.colnasprava.sk/")]
    public class ConsignmentObjectSimpleListResult
    {
        public int Code { get; set; }

        public string Description { get; set; }
    }

    /// <summary>
    /// The results array holds the values the call returned, and only index 0 is read.
    /// </summary>
    public class LoginUPCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        /// <summary>
        /// The constructor is internal, so only the service client in this assembly creates these
        /// arguments.
        /// </summary>
        internal LoginUPCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public LoginResult Result
        {
            get
            {
                // If the call failed this throws TargetInvocationException wrapping the error, and
                // if it was cancelled it throws InvalidOperationException, so results is never
                // read in either case.
                this.RaiseExceptionIfNecessary();
                // An element of another type throws InvalidCastException.
                return ((LoginResult)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// LoginC returns the same LoginResult type as LoginUP.
    /// </summary>
    public class LoginCCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal LoginCCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public LoginResult Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((LoginResult)(this.results[0]));
            }
        }
    }

    public class ConsignmentListCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal ConsignmentListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ConsignmentListResult Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((ConsignmentListResult)(this.results[0]));
            }
        }
    }

    public class ConsignmentGetCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal ConsignmentGetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ConsignmentDetailResult Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((ConsignmentDetailResult)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// The get, next and last calls all return ConsignmentDetailResult.
    /// </summary>
    public class ConsignmentNextGetCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal ConsignmentNextGetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ConsignmentDetailResult Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((ConsignmentDetailResult)(this.results[0]));
            }
        }
    }

    public class ConsignmentLastGetCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal ConsignmentLastGetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ConsignmentDetailResult Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((ConsignmentDetailResult)(this.results[0]));
            }
        }
    }

    public class ConsignmentDocumentListCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal ConsignmentDocumentListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public DocumentListResult Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((DocumentListResult)(this.results[0]));
            }
        }
    }

    public class ConsignmentDocumentGetCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal ConsignmentDocumentGetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public DocumentDetailResult Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((DocumentDetailResult)(this.results[0]));
            }
        }
    }

    public class ConsignmentObjectListCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal ConsignmentObjectListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ObjectListResult Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((ObjectListResult)(this.results[0]));
            }
        }
    }

    public class ConsignmentObjectGetCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal ConsignmentObjectGetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ObjectDetailResult Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((ObjectDetailResult)(this.results[0]));
            }
        }
    }

    public class ConsignmentObjectSimpleListCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal ConsignmentObjectSimpleListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ConsignmentObjectSimpleListResult Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((ConsignmentObjectSimpleListResult)(this.results[0]));
            }
        }
    }

    public class DialsGetCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal DialsGetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// This result is a plain string with no Code and Description pair.
        /// </summary>
        public string Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
}
