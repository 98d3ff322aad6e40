using System.CodeDom.Compiler;
using System.Diagnostics;

[DebuggerNonUserCode]
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
internal sealed class Resources2
{
	private static global::System.Resources.ResourceManager resourceManager;

	private static global::System.Globalization.CultureInfo resourceCulture;

	internal Resources2()
	{
	}

	internal static global::System.Resources.ResourceManager GetResourceManager()
	{
		if (resourceManager == null)
		{
			resourceManager = new global::System.Resources.ResourceManager(StringResources.iq(1824199672), typeof(Resources2).Assembly);
		}
		return resourceManager;
	}

	internal static global::System.Globalization.CultureInfo GetCulture()
	{
		return resourceCulture;
	}

	internal static void SetCulture(global::System.Globalization.CultureInfo culture)
	{
		resourceCulture = culture;
	}
}
