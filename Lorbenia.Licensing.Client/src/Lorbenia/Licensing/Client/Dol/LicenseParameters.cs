/*
 * Holds the fields of one license together with its file path, a status code and a validity flag.
 * One internal constructor fills every field; the shorter one fills only the key, status, path and
 * flag, and puts marker values in the rest. After construction only the status, and through an
 * internal method the path, can change. Assigning Status recomputes the flag through
 * ActivationCodeGenerator.IsValidStatus, whereas both constructors take the flag as given without
 * checking it against the status.
 */
namespace Lorbenia.Licensing.Client.Dol {
    public class LicenseParameters {
        private int productId;
        private string computerId;
        private int[] features;
        private System.DateTime expiryDate;
        private string userData;
        private int status;
        private string activationKey;
        private int major;
        private int minor;
        private bool isValid;
        private string filePath;
        internal LicenseParameters(int productId, string computerId, int[] features, System.DateTime expiryDate, string userData, int status, string activationKey, int major, int minor, string filePath, bool isValid) {
            this.productId = productId;
            this.computerId = computerId;
            this.features = features;
            this.expiryDate = expiryDate;
            this.userData = userData;
            this.status = status;
            this.activationKey = activationKey;
            this.major = major;
            this.minor = minor;
            this.filePath = filePath;
            this.isValid = isValid;
        }
        /// <summary>
        /// Product ID, Major and Minor become -1, the ID, features and user data become null, and
        /// the expiry date becomes DateTime.MinValue, marking them as unknown.
        /// </summary>
        internal LicenseParameters(string activationKey, int status, string filePath, bool isValid) {
            productId = -1;
            computerId = null;
            features = null;
            expiryDate = System.DateTime.MinValue;
            userData = null;
            this.status = status;
            this.activationKey = activationKey;
            major = -1;
            minor = -1;
            this.filePath = filePath;
            this.isValid = isValid;
        }
        public string FilePath {
            get {
                return filePath;
            }
        }
        public int ProductID {
            get {
                return productId;
            }
        }
        public string ComputerID {
            get {
                return computerId;
            }
        }
        /// <summary>
        /// Returns the stored array itself, not a copy, so changing its elements changes this
        /// object; it is null after the short constructor.
        /// </summary>
        public int[] Features {
            get {
                return features;
            }
        }
        public System.DateTime ExpiryDate {
            get {
                return expiryDate;
            }
        }
        public string UserData {
            get {
                return userData;
            }
        }
        public int Status {
            get {
                return status;
            }
            // The flag follows the new status: if a license built with isValid true is given a
            // status that IsValidStatus rejects, IsValid() returns false from then on.
            set {
                status = value;
                if (ActivationCodeGenerator.IsValidStatus(status)) {
                    isValid = true;
                    return;
                }
                isValid = false;
            }
        }
        public string ActivationKey {
            get {
                return activationKey;
            }
        }
        public int Major {
            get {
                return major;
            }
        }
        public int Minor {
            get {
                return minor;
            }
        }
        /// <summary>
        /// Together with the constructors, this is the only way to set the path.
        /// </summary>
        internal void SetFilePath(string path) {
            filePath = path;
        }
        /// <summary>
        /// Returns the constructor's flag until Status is assigned, and the flag that assignment
        /// computed after that.
        /// </summary>
        public bool IsValid() {
            return isValid;
        }
    }
}
