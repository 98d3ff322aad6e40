/// <summary>
/// The four help pages of the package setup form, in the order Tab cycles through them.
/// </summary>
public sealed partial class PackageSetupForm
{
	private enum PackageOption
	{
		LabelHelp01 = 1,
		LabelHelp02,
		LabelHelp03,
		LabelHelp04
	}
}
