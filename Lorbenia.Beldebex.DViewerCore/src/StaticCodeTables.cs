/// <summary>
/// Fills the eight BitTable members that OperandResolver exposes, building each one in the
/// constructor from its own static uint array, so every instance draws on the same code data.
/// </summary>
internal sealed class StaticCodeTables : OperandResolver
{
    /// <summary>
    /// Like the other seven arrays, this is static and shared by all instances, and feeds exactly
    /// one table.
    /// </summary>
    private static readonly uint[] PrimaryBaseCodes;

    private static readonly uint[] TertiaryBaseCodes;

    private static readonly uint[] SecondaryBaseCodes;

    private static readonly uint[] PrimaryAltCodes;

    private static readonly uint[] SecondaryAltCodes;

    private static readonly uint[] FlagAltCodes;

    private static readonly uint[] FlagBaseCodes;

    private static readonly uint[] TertiaryAltCodes;

    public StaticCodeTables()
    {
        PrimaryBase = new BitTable(38, 256, 8, PrimaryBaseCodes);
        SecondaryBase = new BitTable(39, 256, 8, SecondaryBaseCodes);
        // The tertiary tables pass 1 as the second argument, where the others pass 256 or 255.
        TertiaryBase = new BitTable(38, 1, 8, TertiaryBaseCodes);
        PrimaryAlt = new BitTable(4, 255, 8, PrimaryAltCodes);
        FlagBase = new BitTable(4, 255, 8, FlagBaseCodes);
        SecondaryAlt = new BitTable(5, 255, 8, SecondaryAltCodes);
        FlagAlt = new BitTable(1, 255, 8, FlagAltCodes);
        TertiaryAlt = new BitTable(4, 1, 8, TertiaryAltCodes);
    }
}
