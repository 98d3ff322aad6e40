internal sealed partial class TableCodec : CodecBase {
    /// <summary>
    /// Shared by every TableCodec instance; the constructor hands each array to one LookupTable.
    /// </summary>
    private static readonly uint[] TableValues1;
    private static readonly uint[] TableValues2;
    private static readonly uint[] TableValues3;
    private static readonly uint[] TableValues4;
    private static readonly uint[] TableValues5;
    private static readonly uint[] TableValues6;
    private static readonly uint[] TableValues7;
    private static readonly uint[] TableValues8;

    /// <summary>
    /// Array suffixes don't follow table numbers, e.g. Table2 takes TableValues3 and Table3 takes
    /// TableValues2, so keep these pairings when editing.
    /// </summary>
    public TableCodec() {
        this.Table1 = new LookupTable(20, 128, 4, TableValues1);
        this.Table2 = new LookupTable(21, 128, 4, TableValues3);
        this.Table3 = new LookupTable(0, 1, 4, TableValues2);
        // Table4 and Table5 differ only in their value array.
        this.Table4 = new LookupTable(4, 129, 5, TableValues4);
        this.Table5 = new LookupTable(4, 129, 5, TableValues7);
        this.Table6 = new LookupTable(5, 129, 5, TableValues5);
        this.Table7 = new LookupTable(1, 129, 5, TableValues6);
        this.Table8 = new LookupTable(4, 1, 5, TableValues8);
    }
}
