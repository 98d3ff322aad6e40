internal sealed partial class LookupTableSet : OperandResolver
{
    /// <summary>
    /// Every instance shares these static arrays, and the constructor passes each one to exactly
    /// one BitTable.
    /// </summary>
    private static readonly uint[] PrimaryBaseTable;
    private static readonly uint[] TertiaryBaseTable;
    private static readonly uint[] SecondaryBaseTable;
    private static readonly uint[] PrimaryAltTable;
    private static readonly uint[] SecondaryAltTable;
    private static readonly uint[] FlagAltTable;
    private static readonly uint[] FlagBaseTable;
    private static readonly uint[] TertiaryAltTable;
    /// <summary>
    /// Each construction builds eight BitTable objects, one per static array. The first three take
    /// 4 as their third argument, and the remaining five take 5. FlagBase follows the Alt tables in
    /// this, not the other Base tables.
    /// </summary>
    public LookupTableSet()
    {
        PrimaryBase = new BitTable(20, 128, 4, PrimaryBaseTable);
        SecondaryBase = new BitTable(21, 128, 4, SecondaryBaseTable);
        TertiaryBase = new BitTable(0, 1, 4, TertiaryBaseTable);
        PrimaryAlt = new BitTable(4, 129, 5, PrimaryAltTable);
        FlagBase = new BitTable(4, 129, 5, FlagBaseTable);
        SecondaryAlt = new BitTable(5, 129, 5, SecondaryAltTable);
        FlagAlt = new BitTable(1, 129, 5, FlagAltTable);
        TertiaryAlt = new BitTable(4, 1, 5, TertiaryAltTable);
    }
}
