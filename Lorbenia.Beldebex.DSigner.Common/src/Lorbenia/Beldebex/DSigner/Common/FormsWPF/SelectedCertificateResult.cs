/*
 * Plain data holder for the outcome of a certificate choice: a three-state success flag, a
 * certificate and an identifier as byte arrays, the provider and a list of mechanism names. It has
 * no logic; each property reads or writes its backing field, and all start as null.
 */
namespace Lorbenia.Beldebex.DSigner.Common.FormsWPF
{
    using Dialogs;
    using Lorbenia.Beldebex.DSigner.Cache;
    using Lorbenia.Beldebex.DSigner.Common.Utils;
    using System.Collections.Generic;
    using System.Security.Cryptography.X509Certificates;
    using System.Windows;

    public class SelectedCertificateResult
    {
        /// <summary>
        /// Null means no outcome has been set, which is distinct from true or false.
        /// </summary>
        private bool? isSuccess = null;
        private byte[] selectedCertificate;
        private byte[] selectedCkaId;
        private ProviderBase selectedProvider;
        private List<string> supportedMechanisms;

        public SelectedCertificateResult()
        {
        }

        public bool? IsSuccess
        {
            get
            {
                return this.isSuccess;
            }
            set
            {
                this.isSuccess = value;
            }
        }

        /// <summary>
        /// The getters return the stored array or list itself, not a copy, so a caller that changes
        /// it changes what this object holds.
        /// </summary>
        public byte[] SelectedCertificate
        {
            get
            {
                return this.selectedCertificate;
            }
            set
            {
                this.selectedCertificate = value;
            }
        }

        public byte[] SelectedCkaId
        {
            get
            {
                return this.selectedCkaId;
            }
            set
            {
                this.selectedCkaId = value;
            }
        }

        public ProviderBase SelectedProvider
        {
            get
            {
                return this.selectedProvider;
            }
            set
            {
                this.selectedProvider = value;
            }
        }

        public List<string> SupportedMechanisms
        {
            get
            {
                return this.supportedMechanisms;
            }
            set
            {
                this.supportedMechanisms = value;
            }
        }
    }
}
