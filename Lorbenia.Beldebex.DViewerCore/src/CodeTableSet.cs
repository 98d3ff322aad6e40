internal sealed partial class CodeTableSet : OperandResolver
{
	/// <summary>
	/// These static arrays are shared by every CodeTableSet instance, and each constructor call
	/// passes all eight of them to BitTable wrappers.
	/// </summary>
	private static readonly uint[] primaryBaseData;

	private static readonly uint[] tertiaryBaseData;

	private static readonly uint[] secondaryBaseData;

	private static readonly uint[] primaryAltData;

	private static readonly uint[] secondaryAltData;

	private static readonly uint[] flagAltData;

	private static readonly uint[] flagBaseData;

	private static readonly uint[] tertiaryAltData;

	/// <summary>
	/// Each array gets its own BitTable. All eight calls pass 6 as the third argument. The tertiary
	/// tables pass 1 as the second argument, where the others pass 192.
	/// </summary>
	public CodeTableSet()
	{
		PrimaryBase = new BitTable(30, 192, 6, primaryBaseData);
		SecondaryBase = new BitTable(31, 192, 6, secondaryBaseData);
		TertiaryBase = new BitTable(30, 1, 6, tertiaryBaseData);
		PrimaryAlt = new BitTable(4, 192, 6, primaryAltData);
		FlagBase = new BitTable(4, 192, 6, flagBaseData);
		SecondaryAlt = new BitTable(5, 192, 6, secondaryAltData);
		FlagAlt = new BitTable(1, 192, 6, flagAltData);
		TertiaryAlt = new BitTable(4, 1, 6, tertiaryAltData);
	}
}
