using System.Configuration;

namespace Lorbenia.eDeskReader.Shared.Properties
{
    /// <summary>
    /// Nastavenia knižnice (sekcia applicationSettings programu, inak predvolené hodnoty):
    /// adresát autorizácie doručenky a šablóna identity odosielateľa, ktorej prvky sa naplnia
    /// rovnomennými atribútmi tokenu SAML.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string RecipientID => (string)this[nameof(RecipientID)];

        [ApplicationScopedSetting]
        [DefaultSettingValue("<Identity xmlns=\"http://gov.sk/Iam/SamlAssertions\"><Roles /></Identity>")]
        public string SKTalkMessageAssertionTemplate => (string)this[nameof(SKTalkMessageAssertionTemplate)];
    }
}
