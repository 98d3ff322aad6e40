/*
 * Pairs a Slot from CorePkcs11 with an alias string through get and set methods; ToString returns
 * the alias, or null if unset, so list controls display it.
 */
using static Lorbenia.Beldebex.DSigner.CorePkcs11;

internal sealed class SlotEntry
{
    private Slot slot;
    private string alias;

    public SlotEntry()
    {
    }

    public Slot GetSlot()
    {
        return this.slot;
    }

    public void SetSlot(Slot _value)
    {
        this.slot = _value;
    }

    public string GetAlias()
    {
        return this.alias;
    }

    public void SetAlias(string _value)
    {
        this.alias = _value;
    }

    public override string ToString()
    {
        return this.GetAlias();
    }
}
