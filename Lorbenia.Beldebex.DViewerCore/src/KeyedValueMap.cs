/*
 * Indexes MapEntry objects by Asn1ObjectIdentifier, built from an existing dictionary or from each
 * element of a sequence or attribute container. Lookup reads a single entry, and GetEntries
 * returns a separate dictionary.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class KeyedValueMap
{
	private readonly IDictionary<Asn1ObjectIdentifier, MapEntry> entries;

    public KeyedValueMap(IDictionary<Asn1ObjectIdentifier, MapEntry> issuerAndSerialNumbers)
    {
        entries = new Dictionary<Asn1ObjectIdentifier, MapEntry>(issuerAndSerialNumbers);
    }

    /// <summary>
    /// Capacity is taken from seq.etb(), and each element becomes a MapEntry keyed by its lwl().
    /// Dictionary.Add throws ArgumentException if two elements yield the same key.
    /// </summary>
    public KeyedValueMap(DerSequence seq)
    {
        this.entries = new Dictionary<Asn1ObjectIdentifier, MapEntry>(seq.etb());

        for (int i = 0; i != seq.etb(); i++)
        {
            MapEntry entry = MapEntry.lwl(seq[i]);
            this.entries.Add(entry.lwl(), entry);
        }
    }

    /// <summary>
    /// Same procedure as the sequence constructor, with the container's count method giving both
    /// the capacity and the loop bound.
    /// </summary>
    public KeyedValueMap(AttributeContainer seq)
    {
        this.entries = new Dictionary<Asn1ObjectIdentifier, MapEntry>(seq.__nd06551ee709d229999bbced1());

        for (int i = 0; i != seq.__nd06551ee709d229999bbced1(); i++)
        {
            MapEntry entry = MapEntry.lwl(seq[i]);
            this.entries.Add(entry.lwl(), entry);
        }
    }
    public MapEntry Lookup(Asn1ObjectIdentifier key)
    {
        return DictionaryHelper.qbo(entries, key);
    }
    /// <summary>
    /// Returns a new dictionary, so callers that add or remove entries leave this map unchanged.
    /// </summary>
    public IDictionary<Asn1ObjectIdentifier, MapEntry> GetEntries()
    {
        return new Dictionary<Asn1ObjectIdentifier, MapEntry>(this.entries);
    }
}
