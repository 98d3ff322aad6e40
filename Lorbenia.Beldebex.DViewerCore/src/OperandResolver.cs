/// <summary>
/// Picks one of eight tables from a buffer configuration's pmi value and returns a cursor over it,
/// placed at the item index the caller gives. The Base tables serve pmi 128 and 256, the Alt tables
/// serve 129 and 255, and pmi 192 uses Alt only when pmg is 4. The two flag resolvers give null
/// wherever the Alt tables would not be chosen, and every resolver gives null for other pmi values,
/// so callers must check the result.
/// </summary>
internal abstract class OperandResolver
{
    internal BitTable PrimaryBase;
    internal BitTable SecondaryBase;
    internal BitTable TertiaryBase;
    internal BitTable PrimaryAlt;
    internal BitTable FlagBase;
    internal BitTable SecondaryAlt;
    internal BitTable FlagAlt;
    internal BitTable TertiaryAlt;

    protected OperandResolver()
    {
    }

    /// <summary>
    /// The cursor offset is index times cursor.oal(), so index 3 with oal() returning 4 starts the
    /// cursor at 12; index 0 leaves it at 0.
    /// </summary>
    private Cursor CreateCursor(BitTable table, int index)
    {
        Cursor cursor = new Cursor(table);
        cursor.pka(index * cursor.oal());
        return cursor;
    }

    internal Cursor ResolveOperand(BufferConfig config, int index)
    {
        switch (config.pmi)
        {
            case 128:
            case 256:
                return CreateCursor(PrimaryBase, index);
            case 129:
            case 255:
                return CreateCursor(PrimaryAlt, index);
            case 192:
                // A pmi of 192 is the only case that reads pmg; any pmg other than 4 falls back to
                // the Base table.
                return CreateCursor(config.pmg == 4 ? PrimaryAlt : PrimaryBase, index);
            default:
                return null;
        }
    }

    internal Cursor ResolveFlag(BufferConfig config, int index)
    {
        switch (config.pmi)
        {
            case 129:
            case 255:
                return CreateCursor(FlagBase, index);
            case 192:
                // Under pmi 192, flags resolve only alongside the Alt operand tables, which means
                // only when pmg is 4.
                if (config.pmg != 4) return null;
                return CreateCursor(FlagBase, index);
            default:
                return null;
        }
    }

    internal Cursor ResolveSecondary(BufferConfig config, int index)
    {
        switch (config.pmi)
        {
            case 128:
            case 256:
                return CreateCursor(SecondaryBase, index);
            case 129:
            case 255:
                return CreateCursor(SecondaryAlt, index);
            case 192:
                return CreateCursor(config.pmg == 4 ? SecondaryAlt : SecondaryBase, index);
            default:
                return null;
        }
    }

    internal Cursor ResolveFlagAlt(BufferConfig config, int index)
    {
        switch (config.pmi)
        {
            case 129:
            case 255:
                return CreateCursor(FlagAlt, index);
            case 192:
                // The same pmg test as the other resolvers keeps FlagAlt in step with SecondaryAlt
                // and TertiaryAlt.
                if (config.pmg != 4) return null;
                return CreateCursor(FlagAlt, index);
            default:
                return null;
        }
    }

    internal Cursor ResolveTertiary(BufferConfig config, int index)
    {
        switch (config.pmi)
        {
            case 128:
            case 256:
                return CreateCursor(TertiaryBase, index);
            case 129:
            case 255:
                return CreateCursor(TertiaryAlt, index);
            case 192:
                return CreateCursor(config.pmg == 4 ? TertiaryAlt : TertiaryBase, index);
            default:
                return null;
        }
    }
}
