using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Properties
{
    [CompilerGenerated]
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(ApplicationSettingsBase.Synchronized(new Settings())));

        public Settings()
        {
        }

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("https://ekrcis.financnasprava.sk/ekrcrsrweb/PortalService.asmx")]
        [DebuggerNonUserCode]
        [SpecialSetting(SpecialSetting.WebServiceUrl)]
        public string Lorbenia_eGOV_BackEnd_DBulkSigner_Bll_EkrCisService_PortalService
        {
            get
            {
                return (string)this["Lorbenia_eGOV_BackEnd_DBulkSigner_Bll_EkrCisService_PortalService"];
            }
        }
    }
}
