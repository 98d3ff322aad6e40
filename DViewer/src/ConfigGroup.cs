/*
 * Holds a localized value and default flag, a label and a list of provider rules; ToString appends
 * a fixed resource string to the localized text.
 */
using System.Collections.Generic;

internal sealed class ConfigGroup : LocalizedString
{
	internal string label;

	private List<ProviderRule> children = new List<ProviderRule>();

	public ConfigGroup(string value, bool isDefault)
	{
		SetValue(value);
		SetDefault(isDefault);
	}

	internal List<ProviderRule> GetChildren()
	{
		return children;
	}

	internal void SetChildren(List<ProviderRule> value)
	{
		children = value;
	}

	public override string ToString()
	{
		return GetLocalized() + StringResources.iq(1824208555);
	}
}
