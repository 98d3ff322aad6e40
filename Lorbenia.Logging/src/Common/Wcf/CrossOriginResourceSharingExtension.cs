/*
 * Lets the CORS behavior be set from a WCF configuration file. Each attribute of the extension
 * element is stored in the element's property bag under its name, and CreateBehavior copies all
 * six values into a new CrossOriginResourceSharingBehavior. The declared default values reuse the
 * behavior's own constants, so an attribute left out of configuration gives the same value as a
 * behavior built in code. The private name constants at the top are the attribute names expected
 * in configuration.
 */
namespace Lorbenia.Logging.Common.Wcf
{
    using System;
    using System.Configuration;
    using System.ServiceModel.Configuration;
    
    public class CrossOriginResourceSharingExtension : BehaviorExtensionElement
    {
        private const string AllowedOriginsPropertyName = "allowedOrigins";

        private const string AllowedMethodsPropertyName = "allowedMethods";

        private const string AllowedHeadersPropertyName = "allowedHeaders";

        private const string ExposedHeadersPropertyName = "exposedHeaders";

        private const string MaxAgePropertyName = "maxAge";

        private const string VaryPropertyName = "vary";
        
        public override Type BehaviorType => typeof(CrossOriginResourceSharingBehavior);

        /// <summary>
        /// WCF calls this to build the behavior. The values are copied once, so the behavior does
        /// not follow later changes to this element.
        /// </summary>
        protected override object CreateBehavior()
        {
            return new CrossOriginResourceSharingBehavior
            {
                AllowedOrigins = this.AllowedOrigins,
                AllowedMethods = this.AllowedMethods,
                AllowedHeaders = this.AllowedHeaders,
                ExposedHeaders = this.ExposedHeaders,
                MaxAge = this.MaxAge,
                Vary = this.Vary
            };
        }

        /// <summary>
        /// Unlike the other attributes, allowedOrigins declares no default, so the origin list
        /// comes only from configuration. The inspector treats the value "*" as allowing any
        /// origin.
        /// </summary>
        [ConfigurationProperty(AllowedOriginsPropertyName)]
        public string AllowedOrigins
        {
            get { return (string)this[AllowedOriginsPropertyName]; }
            set { this[AllowedOriginsPropertyName] = value; }
        }

        [ConfigurationProperty(AllowedMethodsPropertyName, DefaultValue = CrossOriginResourceSharingBehavior.DefaultAllowedMethods)]
        public string AllowedMethods
        {
            get { return (string)this[AllowedMethodsPropertyName]; }
            set { this[AllowedMethodsPropertyName] = value; }
        }

        [ConfigurationProperty(AllowedHeadersPropertyName, DefaultValue = CrossOriginResourceSharingBehavior.DefaultAllowedHeaders)]
        public string AllowedHeaders
        {
            get { return (string)this[AllowedHeadersPropertyName]; }
            set { this[AllowedHeadersPropertyName] = value; }
        }

        [ConfigurationProperty(ExposedHeadersPropertyName, DefaultValue = CrossOriginResourceSharingBehavior.DefaultExposedHeaders)]
        public string ExposedHeaders
        {
            get { return (string)this[ExposedHeadersPropertyName]; }
            set { this[ExposedHeadersPropertyName] = value; }
        }

        [ConfigurationProperty(MaxAgePropertyName, DefaultValue = CrossOriginResourceSharingBehavior.DefaultMaxAge)]
        public string MaxAge
        {
            get { return (string)this[MaxAgePropertyName]; }
            set { this[MaxAgePropertyName] = value; }
        }

        [ConfigurationProperty(VaryPropertyName, DefaultValue = CrossOriginResourceSharingBehavior.DefaultVary)]
        public string Vary
        {
            get { return (string)this[VaryPropertyName]; }
            set { this[VaryPropertyName] = value; }
        }
    }
}
