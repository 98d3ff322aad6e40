/*
 * Holds where a signer claims to have signed: a country name, a locality name and a postal address
 * of at most six parts, each optional. The parsing constructor walks the sequence with a position
 * cursor and takes the fields in tag order 0, 1, 2. ToAsn1Object writes them back with the same
 * explicit tags.
 */
using System;

using Lorbenia.Beldebex.BCCrypto.Asn1;

namespace Lorbenia.Beldebex.BCCrypto.Asn1.Esf
{
    internal sealed class SignerLocation
        : Asn1Node
    {
        public SignerLocation(Asn1Sequence seq)
        {
            // Accepts at most three elements, one per optional field.
            int size = seq.Count;
            if (size < 0 || size > 3)
                throw new ArgumentException(StringResources.Get(1964165057) + size.ToString(), StringResources.Get(1964151719));
            // Position into seq, handed by reference to each GetOptional call; the check after the
            // last call compares it with the element count.
            int pos = 0;
            countryName = ConverterHelper.GetOptional<bool, GeneralName2>(seq, ref pos, 0, true, GeneralName2.GetInstance);
            localityName = ConverterHelper.GetOptional<bool, GeneralName2>(seq, ref pos, 1, true, GeneralName2.GetInstance);
            postalAddress = ConverterHelper.GetOptional<bool, Asn1Sequence>(seq, ref pos, 2, true, Asn1Sequence.GetInstance);
            if (postalAddress != null)
            {
                // The six-part limit is enforced here and in the private constructor, so both ways
                // of building an instance keep it.
                if (postalAddress.Count > 6)
                    throw new ArgumentException(StringResources.Get(1964151740));
                postalAddress.MapElements(element => GeneralName2.GetInstance(element.ToAsn1Object()));
            }
            // Any elements not consumed as one of the three fields make the sequence invalid.
            if (pos != size)
                throw new ArgumentException(StringResources.Get(1964177594), StringResources.Get(1964151910));
        }

        private SignerLocation(GeneralName2 countryName, GeneralName2 localityName, Asn1Sequence postalAddress)
        {
            if (postalAddress != null && postalAddress.Count > 6)
                throw new ArgumentException(StringResources.Get(1964151740));

            this.countryName = countryName;
            this.localityName = localityName;
            this.postalAddress = postalAddress;
        }

        /// <summary>
        /// Converts both names with GeneralName2.GetInstance before the private constructor checks
        /// the address.
        /// </summary>
        public SignerLocation(DnsNameValue countryName, DnsNameValue localityName, Asn1Sequence postalAddress)
            : this(GeneralName2.GetInstance(countryName),
                GeneralName2.GetInstance(localityName), postalAddress)
        {
        }

        public static SignerLocation FromObject(object obj)
        {
            if (obj == null)
                return null;

            SignerLocation ret = obj as SignerLocation;
            if (ret != null)
                return ret;
            return new SignerLocation(Asn1Sequence.GetInstance(obj));
        }

        public static SignerLocation FromReader(Asn1InputStream taggedObject, bool explicitly)
        {
            return new SignerLocation(Asn1Sequence.GetInstance(taggedObject, explicitly));
        }

        public GeneralName2 GetCountryName()
        {
            return countryName;
        }

        public GeneralName2 GetLocalityName()
        {
            return localityName;
        }

        /// <summary>
        /// Converts each address element to a GeneralName2 on every call, and returns null when no
        /// address is present.
        /// </summary>
        public GeneralName2[] GetPostalAddressParts()
        {
            return postalAddress?.MapElements(element => GeneralName2.GetInstance(element.ToAsn1Object()));
        }

        public Asn1Sequence GetPostalAddress()
        {
            return postalAddress;
        }

        public override Asn1Value ToAsn1Object()
        {
            // Tags 0 to 2 match those the parsing constructor reads, so the output parses back
            // into the same fields.
            DerSequence v = new DerSequence(3);
            v.AddOptionalTagged(true, 0, countryName);
            v.AddOptionalTagged(true, 1, localityName);
            v.AddOptionalTagged(true, 2, postalAddress);
            return CompositeElement.FromVector(v);
        }

        /// <summary>
        /// Set once at construction; any of the three may be null when that field is absent.
        /// </summary>
        private readonly GeneralName2 countryName;
        private readonly GeneralName2 localityName;
        private readonly Asn1Sequence postalAddress;
    }
}
