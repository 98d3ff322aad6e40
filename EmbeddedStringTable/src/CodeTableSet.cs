/// <summary>
/// Fills a CodecBase with eight lookup tables, each built in the constructor from one of the static
/// code arrays and stored in an inherited field.
/// </summary>
internal sealed class CodeTableSet : CodecBase
{
    private static readonly uint[] MainCodes;
    private static readonly uint[] MainSingleCodes;
    private static readonly uint[] ExtendedCodes;
    private static readonly uint[] ShortCodesA;
    private static readonly uint[] MediumCodes;
    private static readonly uint[] SingleBitCodes;
    private static readonly uint[] ShortCodesB;
    private static readonly uint[] ShortSingleCodes;

    /// <summary>
    /// Each instance builds its own LookupTable objects, but the arrays passed in are static fields
    /// and so are the same for every instance.
    /// </summary>
    public CodeTableSet()
    {
        mye = new LookupTable(38, 256, 8, MainCodes);
        myf = new LookupTable(39, 256, 8, ExtendedCodes);
        // Takes MainSingleCodes with the same first and third arguments as the MainCodes table,
        // but 1 in place of 256.
        myg = new LookupTable(38, 1, 8, MainSingleCodes);
        myh = new LookupTable(4, 255, 8, ShortCodesA);
        myi = new LookupTable(4, 255, 8, ShortCodesB);
        myj = new LookupTable(5, 255, 8, MediumCodes);
        myk = new LookupTable(1, 255, 8, SingleBitCodes);
        myl = new LookupTable(4, 1, 8, ShortSingleCodes);
    }
}
