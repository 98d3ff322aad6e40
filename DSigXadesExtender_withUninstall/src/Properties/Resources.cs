namespace DSigXadesExtender_withUninstall.Properties {
    // The launcher's resources: ProductCodes holds the MSI product codes of earlier versions, one a line,
    // which Program uninstalls before the setup starts. No such code is known, so the list is empty.
    internal static class Resources {
        internal static string ProductCodes {
            get { return ""; }
        }
    }
}
