namespace Dialogs
{
    /// <summary>
    /// Log and error texts of GeneralSettingsPanel.
    /// </summary>
    internal static class StringTable
    {
        public const string ERROR_LOAD_CONFIGURATION = "Error loading the configuration: ";
        public const string ERROR_SAVE_GENERATE_CONFIG = "Error writing the configuration file: ";
        public const string ERROR_SAVE_CONFIG = "Error saving the configuration.";
    }
}
