using System;using System.Reflection;using System.Globalization;
namespace Lorbenia.Licensing.Client.Dol
{
    /// <summary>
    /// Represents a product definition for an application to be licensed
    /// </summary>
    public class ProductDefinition
    {
        private int f_ID;
        /// <summary>
        /// Gets or sets the client server application's unique identifier
        /// </summary>
        public int ID
        {
            get
            {
                return this.f_ID;
            }

            set
            {
                this.f_ID = value;
            }
        }

        private string f_Name;
        /// <summary>
        /// Gets or sets the client server application's name
        /// </summary>
        public string Name
        {
            get
            {
                return this.f_Name;
            }

            set
            {
                this.f_Name = value;
            }
        }

        /// <summary>
        /// Maps a feature number to its version name; one entry per feature, and a later add for
        /// the same feature replaces the earlier name.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, string> f_Versions = new System.Collections.Generic.Dictionary<int, string>();

        private int f_MajorVersion;
        /// <summary>
        /// Gets or sets the client server application's major version number
        /// </summary>
        public int MajorVersion
        {
            get
            {
                return this.f_MajorVersion;
            }

            set
            {
                this.f_MajorVersion = value;
            }
        }

        private int f_MinorVersion;
        /// <summary>
        /// Gets or sets the client server application's minor version number
        /// </summary>
        public int MinorVersion
        {
            get
            {
                return this.f_MinorVersion;
            }

            set
            {
                this.f_MinorVersion = value;
            }
        }

        private string f_EncryptionKey;
        /// <summary>
        /// Gets or sets the client server application's license encryption key
        /// </summary>
        public string EncryptionKey
        {
            get
            {
                return this.f_EncryptionKey;
            }

            set
            {
                this.f_EncryptionKey = value;
            }
        }

        private string f_PersistenceKey;
        /// <summary>
        /// Gets or sets the client server application's license store encryption key
        /// </summary>
        public string PersistenceKey
        {
            get
            {
                return this.f_PersistenceKey;
            }

            set
            {
                this.f_PersistenceKey = value;
            }
        }

        /// <summary>
        /// Adds the specified feature's version
        /// </summary>
        /// <param name="feature">feature specified</param>
        /// <param name="name">version specified</param>
        public void AddProductVersion(int feature, string name)
        {
            // Adding an existing feature overwrites its name instead of throwing, so calling this
            // repeatedly with the same feature is allowed.
            if (this.f_Versions.ContainsKey(feature))
            {
                this.f_Versions[feature] = name;
            }
            else
            {
                this.f_Versions.Add(feature, name);
            }
        }

        /// <summary>
        /// Gets the specified feature's version
        /// </summary>
        /// <param name="feature">feature specified</param>
        /// <returns>specified feature's version</returns>
        internal string GetProductVersionName(int feature)
        {
            // An unknown feature yields an empty string rather than an exception, so callers
            // cannot tell a missing feature from one stored with an empty name.
            if (this.f_Versions.ContainsKey(feature) == false)
            {
                return string.Empty;
            }
            return this.f_Versions[feature];
        }

        /// <summary>
        /// Determines whether the specified product has got no versions
        /// </summary>
        /// <returns>true if the specified product has got no versions, false otherwise</returns>
        internal bool HasNoProductVersions()
        {
            // True for a newly created definition until the first AddProductVersion call, since
            // the dictionary starts empty.
            return (this.f_Versions.Count == 0);
        }

    }
}
