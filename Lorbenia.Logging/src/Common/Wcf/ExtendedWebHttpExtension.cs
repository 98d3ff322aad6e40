/*
 * Lets configuration files attach ExtendedWebHttpBehavior to endpoints. Each attribute is read and
 * written through the base indexer by key, typed and defaulted by the property collection that
 * Properties builds, and then copied onto a new behavior in CreateBehavior. When attributes are
 * left out, help is off, the body style is bare, output is JSON, automatic format selection is off
 * and fault exceptions are off.
 */
namespace Lorbenia.Logging.Common.Wcf {
    using System.ServiceModel.Configuration;
    using System.Configuration;
    using System.ServiceModel.Web;
    using System;

    public sealed class ExtendedWebHttpExtension : BehaviorExtensionElement {
		/// <summary>
		/// Built on the first access to Properties and reused after that.
		/// </summary>
		private ConfigurationPropertyCollection properties;

        /// <summary>
        /// The key must be spelled the same here, in the indexer and in Properties, because values
        /// are stored and looked up by that name.
        /// </summary>
        [ConfigurationProperty("helpEnabled")]
        public bool HelpEnabled {
            get {
                // The cast depends on Properties declaring this key as bool with a default of
                // false, so a missing attribute reads as false.
                return (bool) this["helpEnabled"];
            }
            set {
                this["helpEnabled"] = value;
            }
        }

        [ConfigurationProperty("defaultBodyStyle")]
        public WebMessageBodyStyle DefaultBodyStyle {
            get {
                return (WebMessageBodyStyle) this["defaultBodyStyle"];
            }
            set {
                this["defaultBodyStyle"] = value;
            }
        }

        [ConfigurationProperty("defaultOutgoingResponseFormat")]
        public WebMessageFormat DefaultOutgoingResponseFormat {
            get {
                return (WebMessageFormat) this["defaultOutgoingResponseFormat"];
            }
            set {
                this["defaultOutgoingResponseFormat"] = value;
            }
        }

        [ConfigurationProperty("automaticFormatSelectionEnabled")]
        public bool AutomaticFormatSelectionEnabled {
            get {
                return (bool) this["automaticFormatSelectionEnabled"];
            }
            set {
                this["automaticFormatSelectionEnabled"] = value;
            }
        }

        [ConfigurationProperty("faultExceptionEnabled")]
        public bool FaultExceptionEnabled {
            get {
                return (bool) this["faultExceptionEnabled"];
            }
            set {
                this["faultExceptionEnabled"] = value;
            }
        }

        /// <summary>
        /// These entries set each attribute's type and default. For example, leaving out
        /// defaultOutgoingResponseFormat gives WebMessageFormat.Json.
        /// </summary>
        protected override ConfigurationPropertyCollection Properties {
			get {
				if (this.properties == null) {
					this.properties = new ConfigurationPropertyCollection {
						new ConfigurationProperty (
							"helpEnabled",
							typeof (bool),
							false),
						new ConfigurationProperty (
							"defaultBodyStyle",
							typeof (WebMessageBodyStyle),
							WebMessageBodyStyle.Bare),
						new ConfigurationProperty (
							"defaultOutgoingResponseFormat",
							typeof (WebMessageFormat),
							WebMessageFormat.Json),
						new ConfigurationProperty (
							"automaticFormatSelectionEnabled",
							typeof (bool),
							false),
						new ConfigurationProperty (
							"faultExceptionEnabled",
							typeof (bool),
							false)
					};
				}
				return this.properties;
			}
		}

		public override Type BehaviorType {
			get {
				// Must match the type that CreateBehavior returns.
				return typeof (ExtendedWebHttpBehavior);
			}
		}

		protected override object CreateBehavior ()
        {
            // Copies every configured value onto a new behavior. A new setting also needs a
            // property and an entry in Properties.
            return new ExtendedWebHttpBehavior
            {
                HelpEnabled = HelpEnabled,
                DefaultBodyStyle = DefaultBodyStyle,
                DefaultOutgoingResponseFormat = DefaultOutgoingResponseFormat,
                AutomaticFormatSelectionEnabled = AutomaticFormatSelectionEnabled,
                FaultExceptionEnabled = FaultExceptionEnabled
            };
		}
    }
}
