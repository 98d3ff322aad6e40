/// <summary>
/// Specializes ExtendedBase by building its encoded form from the inherited fields. CreateSequence
/// puts ozl, ozm and ozn into a four-slot DerSequence, adds a bzq element made from ozo and ozp,
/// and wraps the result in brk. GetBerWriterRange uses that sequence for every mode except 3.
/// </summary>
internal sealed class ExtendedContainer : ExtendedBase
{
	public ExtendedContainer(DerSequence sequence) : base(sequence)
    {
    }
    public ExtendedContainer(Asn1Sequence sequence) : base(sequence)
    {
    }
    public ExtendedContainer(Asn1ObjectIdentifier identifier, ValueFormatter formatter, ProviderInfo provider, Asn1InputStream stream) : base(identifier, formatter, provider, stream)
    {
    } 
    public ExtendedContainer(Asn1ObjectIdentifier identifier, ValueFormatter formatter, ProviderInfo provider, int tagNo, Asn1Value value) : base(identifier, formatter, provider, tagNo, value)
    {
    }
    internal override Asn1Sequence CreateSequence()
    {
        DerSequence vector = new DerSequence(4);
        vector.etc(new Asn1Node[]
        {
            ozl,
            ozm,
            ozn
        });
        // The first bzq argument is true exactly when ozo is 0.
        vector.etb(new bzq(ozo == 0, ozo, ozp));
        return new brk(vector);
    }
    /// <summary>
    /// Mode 3 keeps the base-class writer. Any other mode encodes the CreateSequence result with
    /// mode 2 under the requested tag class and number.
    /// </summary>
    internal override IStateHolder GetBerWriterRange(int mode, int tagClass, int tagNo)
    {
        if (3 == mode)
            return base.GetBerWriterRange(mode, tagClass, tagNo);

        return CreateSequence().GetBerWriterRange(2, tagClass, tagNo);
    }
}
