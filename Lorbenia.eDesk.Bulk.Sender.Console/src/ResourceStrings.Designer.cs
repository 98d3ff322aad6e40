using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
[DebuggerNonUserCode]
internal sealed class ResourceStrings
{
	private static ResourceManager resourceMan;

	private static CultureInfo resourceCulture;

	internal static ResourceManager GetResourceManager()
	{
		if (resourceMan == null)
		{
			resourceMan = new ResourceManager("Lorbenia.eDesk.Bulk.Sender.Console.Properties.Resources", typeof(ResourceStrings).Assembly);
		}
		return resourceMan;
	}

	internal static CultureInfo GetResourceCulture()
	{
		return resourceCulture;
	}

	internal static void SetResourceCulture(CultureInfo value)
	{
		resourceCulture = value;
	}

	internal ResourceStrings()
	{
	}
}
