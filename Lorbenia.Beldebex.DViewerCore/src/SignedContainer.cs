/*
 * Wraps one parsed signature structure built from a byte array and answers read-only queries about
 * it: how many signers there are, each signer's attributes, the embedded certificates and
 * revocation entries, nested signatures carried inside attributes, and two status classifications.
 * The constructor parses the input once and records success in valid. Most public methods check
 * that flag, run their work inside a try block, and on any exception store the exception text in
 * lastError and return a sentinel such as null, -1, an empty string, false or an enum default, so
 * callers should read GetError after such a return. Every method that takes a signer index goes
 * through GetSignerInfo to reach that signer. Several public methods build a second
 * SignedContainer from bytes taken out of an attribute and return that inner container's
 * GetCertificateBytes(0).
 */
using System;
using System.Collections.Generic;
using Lorbenia.Beldebex.BCCrypto.Ocsp;

/// <summary>
/// Cloning goes through MemberwiseClone, so a clone and its original share the same signedData
/// object, while valid, lastError and fileName are copied fields that can diverge after the clone
/// is made.
/// </summary>
internal sealed class SignedContainer : ICloneable
{
    /// <summary>
    /// Set to true once the constructor's try block finishes and to false when it catches. Nearly
    /// every public query reads it before doing any work.
    /// </summary>
    private bool valid;
    /// <summary>
    /// Built only when the dotted id of the parsed input's orq() equals AttributeOids.icd; every
    /// signer, certificate and attribute query reads from this object.
    /// </summary>
    private ByteArrayStream signedData;
    /// <summary>
    /// Assigned only in catch blocks, as "Exception en caw:" followed by the exception's
    /// ToString(). A later successful call never clears it, so after a good result it can still
    /// hold an older message.
    /// </summary>
    private string lastError;
    /// <summary>
    /// Stored exactly as passed, possibly null. GetFileName is the only reader.
    /// </summary>
    private string fileName;

    /// <summary>
    /// Used when there is no file name, including by the methods that wrap nested signature bytes
    /// in a new container.
    /// </summary>
    public SignedContainer(byte[] data)
        : this(null, data)
    {
    }

    /// <summary>
    /// The five OID strings below are dotted-id texts. They are turned into a new
    /// Asn1ObjectIdentifier at each use and looked up in a signer's zpt() attribute table, by
    /// EvaluateValidationStatus, EvaluateCheckResult, GetTotalLength, ReadArchiveTimeStamp and
    /// HasArchiveAttributes.
    /// </summary>
    private readonly string extraAttributeOid = "1.2.840.113549.1.9.16.1.14";
    private readonly string timeStampOid = "1.2.840.113549.1.9.16.2.14";
    private readonly string basicOcspOid = "1.2.840.113583.1.1.9.1";
    private readonly string revocationOid = "1.2.840.113583.1.1.9.2";
    private readonly string revocationRefsOid = "1.2.840.113583.1.1.9.3";

    /// <summary>
    /// The constructor never throws. A null array, a parse failure or any other exception leaves
    /// valid false and the message in lastError, so callers must test IsValid() before querying.
    /// </summary>
    public SignedContainer(string name, byte[] data)
    {
        try
        {
            this.fileName = name;
            // Raising an exception here routes null input through the same catch path as
            // unparsable input.
            if (data == null) { throw new Exception("El fichero pasado es nulo"); }

            // The first parse is only used to read the dotted id of orq(). The comparison is an
            // ordinal string compare of the two dotted ids, and the data is parsed again to build
            // signedData.
            if (AsnStreamFactory.Parse(data).orq().GetDottedId() == AttributeOids.icd.GetDottedId())
            {
                this.signedData = new ByteArrayStream(AsnStreamFactory.Parse(data));
            }
            this.valid = true;
        }
        catch (Exception ex)
        {
            // This prefix is shared by every catch block in the class, so a message does not show
            // which method failed except through the stack trace in ToString().
            this.lastError = "Exception en caw:" + ex.ToString();
            this.valid = false;
        }
    }

    /// <summary>
    /// Returns null if no failure has been recorded on this instance yet.
    /// </summary>
    public string GetError()
    {
        /* Devuelve el último error */
        return this.lastError;
    }

    public string GetFileName()
    {
        return this.fileName;
    }

    /// <summary>
    /// Reflects only the constructor's outcome. A later failing query does not change it.
    /// </summary>
    public bool IsValid()
    {
        /* Devuelve false si no ha sido posible terminar la tarea */
        return this.valid;
    }
    #region ICloneable Members

    /// <summary>
    /// This is an explicit interface implementation, so callers must cast to ICloneable to reach
    /// it.
    /// </summary>
    object ICloneable.Clone()
    {
        return this.MemberwiseClone();
    }
    #endregion
    /// <summary>
    /// Returns the mkp() value of the signer collection, which GetSignerInfo also uses as its upper
    /// bound on indices. A return of -1 marks a failure and is distinct from a container that has
    /// zero signers.
    /// </summary>
    public int CountSigners()
    {
        int ret = 0;
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
            ret = signedData.aazu().mkp();
        }
        catch (Exception e)
        {
            lastError = "Exception en caw:" + e.ToString();
            ret = -1;
        }
        return ret;
    }

    /// <summary>
    /// Reads the four values straight from signedData rather than through a signer index. Any
    /// exception sets all four outputs to null and records lastError.
    /// </summary>
    public void GetSignerSummary(out int? version, out string digestAlgorithm, out string contentType, out string signatureAlgorithm)
    {
        try
        {
            version = signedData.vdy();
            // Only element [0] of the list read from the cast alz object is reported, so if
            // several digest algorithm entries exist, the later ones are ignored.
            digestAlgorithm = Asn1ObjectIdentifier.qjl(((alz)signedData.abab().zxq()).zbr().__nd06551ee709d229999bbced1()[0]).GetDottedId();
            contentType = signedData.abab().orq().GetDottedId();
            // signatureAlgorithm comes from the same cql.uji(...) object that
            // ReadUnsignedSequences and GetSignatureValue start from.
            signatureAlgorithm = (cql.uji(signedData.abab().zxq())).aawr().orq().GetDottedId();
        }
        catch (Exception es)
        {
            lastError = "Exception en caw:" + es.ToString();
            version = null;
            digestAlgorithm = null;
            contentType = null;
            signatureAlgorithm = null;
        }
    }

    /// <summary>
    /// Fills every output for the signer at index. On any exception, version becomes -1 and all the
    /// other outputs become null, so callers can test version alone for failure.
    /// </summary>
    public void GetSignerDetails(long index, out int version, out string digestAlgorithm, out string encryptionAlgorithm, out System.DateTime? signingTime, out string messageDigest, out string certificateOid, out string certificateHashAlgorithm, out string certificateHash, out string contentType, out string signature)
    {
        try
        {
            SignerInfo signer;
            this.GetSignerInfo(index, out signer);
            version = signer.zpi();
            digestAlgorithm = signer.zpk();
            encryptionAlgorithm = signer.zpr();
            // signingTime is null when the signer has no AttributeOids.icm entry. Otherwise it is
            // taken from the first value of that attribute.
            signingTime = signer.zpn()[AttributeOids.icm] == null ? (System.DateTime?)null : ase.lmb(signer.zpn()[AttributeOids.icm].zkw()[0]).zkp();
            // Only the first value of the MessageDigest attribute is used, and it is returned as
            // Base64 text. If the attribute is missing, the indexer result is null, the
            // dereference throws, and the whole call fails.
            messageDigest = Convert.ToBase64String(Asn1Extension.hmd(signer.zpn()[AttributeOids.MessageDigest].zkw()[0]).GetBytes());
            // A false return from ReadSignerIdentity is not an error here. The three certificate
            // fields become the literal "NO" and the remaining fields are still filled.
            if (!this.ReadSignerIdentity(signer, out certificateOid, out certificateHashAlgorithm, out certificateHash))
            {
                certificateOid = "NO";
                certificateHashAlgorithm = "NO";
                certificateHash = "NO";
            }

            // contentType is read from the first value of the ContentType attribute. This is a
            // separate read from signer.zpg(), which CheckContentType compares it against.
            contentType = Asn1ObjectIdentifier.qjl(signer.zpn()[AttributeOids.ContentType].zkw()[0]).GetDottedId();
            signature = Convert.ToBase64String(signer.zpu());
        }
        catch (Exception ex)
        {
            lastError = "Exception en caw:" + ex.ToString();
            version = -1;
            digestAlgorithm = null;
            encryptionAlgorithm = null;
            signingTime = null;
            messageDigest = null;
            certificateOid = null;
            certificateHashAlgorithm = null;
            certificateHash = null;
            contentType = null;
            signature = null;
        }
    }

    /// <summary>
    /// Picks, from the container's certificate store, the certificate that the signer's
    /// SigningCertificate or SigningCertificateV2 attribute points to, and returns its bytes. It
    /// returns null when the index is out of range, when neither attribute matches any stored
    /// certificate, or when the container is invalid. The nested-container methods always call it
    /// with index 0.
    /// </summary>
    public byte[] GetCertificateBytes(long index)
    {
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }

            SignerInfo signer;
            GetSignerInfo(index, out signer);
            CertificateInfo certificado;
            FindTimeStampCertificate(signer, out certificado);
            return certificado.__n347e5b6e7428b80fe70524a5();
        }
        catch (Exception es)
        {
            lastError = "Exception en caw:" + es.ToString();
            return null;
        }
    }

    /// <summary>
    /// Returns the bytes of every certificate ReadCertificates yields, or null on failure. An empty
    /// list means the store is present but yielded nothing.
    /// </summary>
    public List<byte[]> GetCertificates()
    {
        List<byte[]> ret = null;
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
            ret = ReadCertificates();
        }
        catch (Exception e)
        {
            lastError = "Exception en caw:" + e.ToString();
            ret = null;
        }
        return ret;
    }

    /// <summary>
    /// Returns null on failure, but an empty list when the source attribute container is null.
    /// </summary>
    public List<byte[]> GetRevocationData()
    {
        List<byte[]> ret = null;
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
            ret = ReadUnsignedSequences();
        }
        catch (Exception e)
        {
            lastError = "Exception en caw:" + e.ToString();
            ret = null;
        }
        return ret;
    }
    /// <summary>
    /// Unlike the other list getters, this one returns null, not a partial list, when any entry in
    /// the source has an unexpected shape, because ReadArchiveRevocations throws on the first bad
    /// entry.
    /// </summary>
    public List<byte[]> GetTimestampTokens()
    {
        List<byte[]> ret = null;
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
            ret = ReadArchiveRevocations();
        }
        catch (Exception e)
        {
            lastError = "Exception en caw:" + e.ToString();
            ret = null;
        }
        return ret;
    }

    /// <summary>
    /// Has no catch of its own. Exceptions reach the public caller, and EvaluateCheckResult does
    /// not call it. Certificates are added in the order EnumerateMatches(null) returns them.
    /// </summary>
    private List<byte[]> ReadCertificates()
    {
        brc<CertificateInfo> certsCA = signedData.aazw();
        List<byte[]> certificates = new List<byte[]>();
        foreach (CertificateInfo cert in certsCA.EnumerateMatches(null))
        {
            certificates.Add(cert.__n347e5b6e7428b80fe70524a5());
        }
        return certificates;
    }

    /// <summary>
    /// Keeps only the elements that are brj instances and re-encodes each through
    /// ItemRecord.GetInstance(o).GetEncoded(). Elements of any other type are skipped silently.
    /// When ujk() returns null, the result is an empty list rather than an error.
    /// </summary>
    private List<byte[]> ReadUnsignedSequences()
    {
        List<byte[]> ret = new List<byte[]>();
        AttributeContainer unsignedAttributes = cql.uji(signedData.abab().zxq()).ujk();
        if (unsignedAttributes != null)
        {
            foreach (object o in unsignedAttributes)
            {
                if (o is brj)
                    ret.Add(ItemRecord.GetInstance(o).GetEncoded());
            }
        }
        return ret;
    }
    /// <summary>
    /// Handles only bzo elements; everything else is skipped. Each bzo must report 1 from
    /// __n0df877ad45161edb634141eb(), wrap a brj in zkm(), and hold an Asn1ObjectIdentifier in
    /// sequence[0]. Any violation throws and discards the entries gathered so far, so a single bad
    /// entry makes the whole read fail.
    /// </summary>
    private List<byte[]> ReadArchiveRevocations()
    {
        Asn1Sequence sequence;
        List<byte[]> ret = new List<byte[]>();
        AttributeContainer unsignedAttributes = cql.uji(signedData.abab().zxq()).ujk();
        if (unsignedAttributes != null)
        {
            foreach (object o in unsignedAttributes)
            {
                if (o is bzo)
                {
                    // For example, a bzo reporting 2 here aborts the read even if every earlier
                    // entry was accepted.
                    if (((bzo)o).__n0df877ad45161edb634141eb() != 1)
                    {
                        throw new Exception("El tag no es el esperado");
                    }
                    if (((bzo)o).zkm() is brj)
                    {
                        sequence = Asn1Sequence.GetInstance(((bzo)o).zkm());

                        if (sequence[0] is Asn1ObjectIdentifier)
                        {
                            // On an identifier equal to basicOcspOid, sequence[1]'s esv() bytes go
                            // to bma. Bytes are kept only when bma's zyk() is a BasicOcspResp. Any
                            // other zyk() result adds nothing and raises no error.
                            if (Asn1ObjectIdentifier.qjl(sequence[0]).etu(new Asn1ObjectIdentifier(basicOcspOid)))
                            {
                                /* Estamos ante un RESPONDEDOR OCSP basico*/
                                bma response = new bma(sequence[1].esv());
                                /*Extraemos la respuesta del RESPONDEDOR basico*/
                                if (response.zyk() is BasicOcspResp)
                                {
                                    // The stored bytes are the response's xof() output, not the
                                    // sequence[1] bytes that were parsed.
                                    BasicOcspResp respBasic = (BasicOcspResp)response.zyk();
                                    ret.Add(respBasic.xof());
                                }

                            }
                            else if (Asn1ObjectIdentifier.qjl(sequence[0]).etu(cht.tca))
                            {
                                /* Estamos ante una CRL, sin adornos.*/
                                ret.Add(sequence[1].esv());
                            }
                            else
                            {
                                // Any identifier other than basicOcspOid and cht.tca aborts the
                                // read.
                                throw new Exception("El tipo de objeto OIE que no reconocido");
                            }
                        }
                        else
                        {
                            // Reached when zkm() is a brj but its first element is not an
                            // identifier.
                            throw new Exception("Estructura de revocaciones ARCHIVE erronea");
                        }
                    }
                    else
                    {
                        /* El objeto secuencia no es una secuencia*/
                        throw new Exception("Estructura de revocaciones ARCHIVE erronea");
                    }
                }
            }
        }
        // The returned list keeps the order in which entries appear in the source container.
        return ret;
    }

    /// <summary>
    /// Returns the etb() value of the zpt() lookup under AttributeOids.iej. ReadTimeStampAttribute
    /// uses this same value as its exclusive bound on stampIndex. If zpt() is null, the dereference
    /// throws and the method returns -1.
    /// </summary>
    public long GetContentLength(long index)
    {
        long ret = -1;
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
            /*Obtenemos el signerInfo*/
            SignerInfo si = null;
            this.GetSignerInfo(index, out si);
            return si.zpt().zkx(AttributeOids.iej).etb();
        }
        catch (Exception ex)
        {
            lastError = "Exception en caw:" + ex.ToString();
            ret = -1;
        }
        return ret;
    }

    /// <summary>
    /// Returns the raw esv() bytes of the first value of the selected AttributeOids.iej entry, or
    /// null on any failure.
    /// </summary>
    public byte[] GetContent(long stampIndex, long signerIndex)
    {
        byte[] dato = null;
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
            ReadTimeStampAttribute(stampIndex, signerIndex, out dato);
        }
        catch (Exception ex)
        {
            lastError = "Exception en caw:" + ex.ToString();
            dato = null;
        }
        return dato;
    }

    /// <summary>
    /// stampIndex must be below the etb() count. For example, with a count of 2, indices 0 and 1
    /// are read and 2 throws. The (object) cast in between defers the type check to run time, so an
    /// entry of another type throws InvalidCastException.
    /// </summary>
    private void ReadTimeStampAttribute(long stampIndex, long signerIndex, out byte[] data)
    {
        SignerInfo signer;
        this.GetSignerInfo(signerIndex, out signer);
        data = null;
        if (signer.zpt() == null || signer.zpt().zkx(AttributeOids.iej).etb() <= stampIndex)
        {
            throw new Exception("No fue posible obtener el sello que se pedía");
        }
        else
        {
            SignedAttribute sel = (SignedAttribute)(object)signer.zpt().zkx(AttributeOids.iej)[(int)stampIndex];
            // Only the first value of the chosen attribute is returned.
            data = sel.zkw()[0].esv();
        }
    }

    /// <summary>
    /// Parses the selected attribute bytes as a nested container and returns that container's
    /// signer-certificate bytes.
    /// </summary>
    public byte[] GetEmbeddedSignature(long stampIndex, long signerIndex)
    {
        byte[] aux = null;
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
            byte[] com;
            this.ReadTimeStampAttribute(stampIndex, signerIndex, out com);
            // The nested container's constructor swallows parse errors, so the validity check that
            // follows is what turns them into a failure here.
            SignedContainer compl = new SignedContainer(null, com);
            if (!compl.IsValid()) { throw new Exception("La firma no se ha podido leer correctamente"); }
            aux = compl.GetCertificateBytes(0);
            // Rethrowing with the inner container's GetError() text makes this container's
            // lastError carry the inner failure nested in its own prefix.
            if (aux == null) { throw new Exception(compl.GetError()); }
        }
        catch (Exception ex)
        {
            lastError = "Exception en caw:" + ex.ToString();
            aux = null;
        }
        return aux;
    }

    /// <summary>
    /// Returns null in two cases: on an exception, with lastError set, and when the signer simply
    /// has no AttributeOids.iep attribute, in which case lastError is left untouched.
    /// </summary>
    public byte[] GetSignerData(long index)
    {
        byte[] data = null;
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }

            this.ReadSignerAttribute(index, out data);
        }
        catch (Exception ex)
        {
            lastError = "Exception en caw:" + ex.ToString();
            data = null;
        }
        return data;
    }

    /// <summary>
    /// Does not throw when the attribute is absent. It leaves data null and returns.
    /// </summary>
    private void ReadSignerAttribute(long index, out byte[] data)
    {
        SignerInfo si;

        this.GetSignerInfo(index, out si);
        data = null;
        SignedAttribute attribute = si.zpn()[AttributeOids.iep];
        if (attribute == null)
        {
            return;
        }
        // Only the first value of the AttributeOids.iep attribute is taken.
        data = attribute.zkw()[0].esv();
    }

    /// <summary>
    /// If ReadSignerAttribute yields null because the attribute is missing, the nested constructor
    /// records its null-input error and is invalid, so this method fails with the generic message.
    /// </summary>
    public byte[] GetSignatureBlock(long index)
    {
        byte[] result = null;
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
            byte[] data;
            this.ReadSignerAttribute(index, out data);
            SignedContainer cw = new SignedContainer(null, data);
            if (!cw.IsValid()) { throw new Exception("La firma no se ha podido leer correctamente"); }
            result = cw.GetCertificateBytes(0);
            if (result == null) { throw new Exception(cw.GetError()); }
        }
        catch (Exception ex)
        {
            lastError = "Exception en caw:" + ex.ToString();
            result = null;
        }
        return result;
    }

    /// <summary>
    /// Returns the etb() value of the zpt() lookup under ax.eyr, which is also the exclusive upper
    /// bound that ReadCounterSignature accepts for its index, or -1 on failure.
    /// </summary>
    public long GetDigestLength(long index)
    {
        long ret = -1;
        try
        {
            ret = CountCounterSignatures(index);
        }
        catch (Exception ex)
        {
            lastError = "Exception en caw:" + ex.ToString();
            ret = -1;
        }
        return ret;
    }

    /// <summary>
    /// The index here selects the signer, not an entry within the attribute.
    /// </summary>
    private long CountCounterSignatures(long index)
    {
        if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
        /*Obtenemos el signerInfo*/
        SignerInfo si = null;

        this.GetSignerInfo(index, out si);

        // A null zpt() makes this line throw. The public wrapper turns that into -1.
        return si.zpt().zkx(ax.eyr).etb();
    }

    /// <summary>
    /// index selects the ax.eyr entry and signerIndex selects the signer. The entry's bytes are
    /// parsed as a nested container, and its GetCertificateBytes(0) result is returned.
    /// </summary>
    public byte[] GetEmbeddedSignatureBlock(long index, long signerIndex)
    {
        byte[] aux = null;
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
            byte[] dato;
            ReadCounterSignature(index, signerIndex, out dato);
            SignedContainer compl = new SignedContainer(null, dato);
            if (!compl.IsValid()) { throw new Exception("La firma no se ha podido leer correctamente"); }
            aux = compl.GetCertificateBytes(0);
            if (aux == null) { throw new Exception(compl.GetError()); }
        }
        catch (Exception ex)
        {
            lastError = "Exception en caw:" + ex.ToString();
            aux = null;
        }
        return aux;
    }
    /// <summary>
    /// Returns the raw bytes of the selected ax.eyr entry without parsing them.
    /// </summary>
    public byte[] GetContentBlock(long index, long signerIndex)
    {
        byte[] aux = null;
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
            ReadCounterSignature(index, signerIndex, out aux);
        }
        catch (Exception ex)
        {
            aux = null;
            lastError = "Exception en caw:" + ex.ToString();
        }
        return aux;
    }

    /// <summary>
    /// index must satisfy 0 &lt;= index &lt; etb(). For example, with 3 entries, indices 0, 1 and 2
    /// are read, while -1 and 3 throw.
    /// </summary>
    private void ReadCounterSignature(long index, long signerIndex, out byte[] data)
    {
        SignerInfo si;
        this.GetSignerInfo(signerIndex, out si);
        data = null;
        if (si.zpt() == null || si.zpt().zkx(ax.eyr).etb() <= index || index < 0)
        {
            throw new Exception("No fue posible obtener la contrafirma que se pedía");
        }
        else
        {
            // The (object) cast defers the type check to run time, and only the first value of the
            // entry is returned.
            SignedAttribute sel = (SignedAttribute)(object)si.zpt().zkx(ax.eyr)[(int)index];
            data = sel.zkw()[0].esv();
        }
    }

    /// <summary>
    /// Returns the etb() value of the zpt() lookup under ax.eys for the signer at index, or -1 on
    /// failure.
    /// </summary>
    public long GetContentSize(long index)
    {
        long ret = -1;
        try
        {
            ret = CountCounterTimeStamps(index);
        }
        catch (Exception ex)
        {
            lastError = "Exception en caw:" + ex.ToString();
            ret = -1;
        }
        return ret;
    }

    /// <summary>
    /// Follows the same pattern as CountCounterSignatures but reads the ax.eys key.
    /// </summary>
    private long CountCounterTimeStamps(long index)
    {
        if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
        /*Obtenemos el signerInfo*/
        SignerInfo si = null;
        this.GetSignerInfo(index, out si);
        return si.zpt().zkx(ax.eys).etb();
    }

    /// <summary>
    /// Follows the same nested-container pattern as GetEmbeddedSignatureBlock, reading ax.eys
    /// entries through ReadCounterTimeStamp.
    /// </summary>
    public byte[] GetEmbeddedContent(long index, long signerIndex)
    {
        byte[] aux = null;
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
            byte[] dato;
            ReadCounterTimeStamp(index, signerIndex, out dato);
            SignedContainer compl = new SignedContainer(dato);
            if (!compl.IsValid()) { throw new Exception("La firma no se ha podido leer correctamente"); }
            aux = compl.GetCertificateBytes(0);
            if (aux == null) { throw new Exception(compl.GetError()); }
        }
        catch (Exception ex)
        {
            lastError = "Exception en caw:" + ex.ToString();
            aux = null;
        }
        return aux;
    }

    /// <summary>
    /// Returns the raw bytes of the selected ax.eys entry, or null with lastError set.
    /// </summary>
    public byte[] GetContentBlockRange(long index, long signerIndex)
    {
        byte[] aux = null;
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
            ReadCounterTimeStamp(index, signerIndex, out aux);
        }
        catch (Exception ex)
        {
            aux = null;
            lastError = "Exception en caw:" + ex.ToString();
        }
        return aux;
    }

    /// <summary>
    /// Applies the same bounds rule as ReadCounterSignature: 0 &lt;= index &lt; etb() of the ax.eys
    /// lookup.
    /// </summary>
    private void ReadCounterTimeStamp(long index, long signerIndex, out byte[] data)
    {
        SignerInfo si;
        this.GetSignerInfo(signerIndex, out si);
        data = null;
        if (si.zpt() == null || si.zpt().zkx(ax.eys).etb() <= index || index < 0)
        {
            throw new Exception("No fue posible obtener la contrafirma que se pedía");
        }
        else
        {
            SignedAttribute sel = (SignedAttribute)(object)si.zpt().zkx(ax.eys)[(int)index];
            data = sel.zkw()[0].esv();
        }
    }

    /// <summary>
    /// Adds the etb() value for ax.eyu to the etb() value for timeStampOid in the signer's zpt()
    /// table. For example, 1 and 2 give 3. Any failure, including a null zpt(), returns -1.
    /// </summary>
    public long GetTotalLength(long index)
    {
        long ret = -1;
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
            /*Obtenemos el signerInfo*/
            SignerInfo si = null;
            this.GetSignerInfo(index, out si);

            return si.zpt().zkx(ax.eyu).etb() + si.zpt().zkx(new Asn1ObjectIdentifier(timeStampOid)).etb();
        }
        catch (Exception ex)
        {
            lastError = "Exception en caw:" + ex.ToString();
            ret = -1;
        }
        return ret;
    }

    /// <summary>
    /// name is string.Empty whenever the result is null, because ReadArchiveTimeStamp sets it only
    /// when a match is found.
    /// </summary>
    public byte[] GetContentWithName(long index, long signerIndex, out string name)
    {
        byte[] d = null;
        name = string.Empty;
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
            d = ReadArchiveTimeStamp(index, signerIndex, out name);
        }
        catch (Exception ex)
        {
            lastError = "Exception en caw:" + ex.ToString();
            d = null;
        }
        return d;
    }
    /// <summary>
    /// Obtenemos el dato firmado por un sello de archivo.
    /// El parámetro "index" es 0 si es el primer sello, 1 si quieres el siguiente, y así sucesivamente.
    /// </summary>
    private byte[] ReadArchiveTimeStamp(long index, long signerIndex, out string name)
    {
        // The out parameter must be assigned before any throw so that it is definitely set on
        // every path.
        name = string.Empty;
        /*Obtenemos el signerInfo*/
        SignerInfo si = null;
        this.GetSignerInfo(signerIndex, out si);

        // This checks zpt() for null, while the search that follows walks zpp().yfk().
        if (si.zpt() == null)
        {
            throw new Exception("No fue posible obtener el sello que se pedía");
        }

        // cont counts only the attributes whose type is ax.eyu or timeStampOid, in their order in
        // yfk(); all other types are ignored. For example, with [eyu, other, timeStamp] and index
        // 1, the eyu entry raises cont to 1, the other entry is skipped, and the timeStamp entry
        // is returned with name set to its dotted id.
        long cont = 0;
        SignedAttribute found = null;
        foreach (Asn1Node node in si.zpp().yfk())
        {
            SignedAttribute attribute = SignedAttribute.GetInstance(node);
            // A new Asn1ObjectIdentifier is built for each node visited.
            if (attribute.lnw().etu(ax.eyu) || attribute.lnw().etu(new Asn1ObjectIdentifier(timeStampOid)))
            {
                if (cont == index)
                {
                    name = attribute.lnw().GetDottedId();
                    found = attribute;
                    break;
                }
                else
                {
                    cont++;
                }
            }
        }
        // Reached when index is at or beyond the number of matching attributes, or is negative,
        // since cont starts at 0 and only counts upward.
        if (found == null)
        {
            throw new Exception("No fue posible obtener el sello que se pedía");
        }
        // Only the first value of the matched attribute is returned.
        return found.zkw()[0].esv();
    }

    /// <summary>
    /// The type name that ReadArchiveTimeStamp reports is discarded. Only the nested container's
    /// signer-certificate bytes are returned.
    /// </summary>
    public byte[] GetNamedEmbedded(long index, long signerIndex)
    {
        byte[] aux = null;
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
            string type = string.Empty;
            SignedContainer container = new SignedContainer(ReadArchiveTimeStamp(index, signerIndex, out type));
            if (!container.IsValid()) { throw new Exception("La firma no se ha podido leer correctamente"); }
            aux = container.GetCertificateBytes(0);
            if (aux == null) { throw new Exception(container.GetError()); }
        }
        catch (Exception ex)
        {
            lastError = "Exception en caw:" + ex.ToString();
            aux = null;
        }
        return aux;
    }

    /// <summary>
    /// Reads only the last element of zpp().yfk(), at position count minus 1, where the count comes
    /// from __nd06551ee709d229999bbced1(). That element must be an attribute of type ax.eyu, or
    /// this throws.
    /// </summary>
    private byte[] ReadArchiveData(long index)
    {
        SignerInfo si = null;
        this.GetSignerInfo(index, out si);

        SignedAttribute attribute = SignedAttribute.GetInstance((brj)si.zpp().yfk()[(int)(si.zpp().yfk().__nd06551ee709d229999bbced1() - 1)]);
        if (attribute == null || !attribute.lnw().etu(ax.eyu))
        {
            throw new Exception("El objeto para la firma de archivo no es correcto");
        }
        else
        {
            // The first value of the attribute goes through bkg.orq into a LicenseRecord, and that
            // record's zkg() bytes are returned.
            LicenseRecord arch = new LicenseRecord(bkg.orq(attribute.zkw()[0]));

            return arch.zkg();
        }
    }

    /// <summary>
    /// When the nested container's GetCertificateBytes(0) returns null, that null is returned
    /// without rethrowing, so this container's lastError does not receive the inner message.
    /// </summary>
    public byte[] GetInnerSignature(long index)
    {
        byte[] dataFile;
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
            byte[] dato;
            dato = ReadArchiveData(index);
            SignedContainer archivo = new SignedContainer(dato);
            if (!archivo.IsValid()) { throw new Exception("La firma no se ha podido leer correctamente"); }
            dataFile = archivo.GetCertificateBytes(0);
        }
        catch (Exception ex)
        {
            lastError = "Exception en caw:" + ex.ToString();
            dataFile = null;
        }
        return dataFile;
    }

    /// <summary>
    /// Members are numbered 0 to 10 in declaration order. TSTNotPresent (0) is also what
    /// GetValidationStatus returns on any failure, so 0 alone does not tell a real classification
    /// from an error.
    /// </summary>
    public enum ValidationStatus : int
    {
        TSTNotPresent = 0,
        Useless_Certificates_And_Revocation,
        Useful_Revocation_Values,
        ExpiredTST,
        TSTUseless,
        Archiveconcontrafirma,
        Archiveconsellotiempocontra,
        SelloArchiveSinRevocaciones,
        SelloArchiveConRevocaciones,
        Archiveconcontrafirmamasellotiempo,
        Presentesellonovalido
    }

    /// <summary>
    /// Fills the four lists from the signer at index. The lists are created before the try block,
    /// so they are never null. A false return can leave them partly filled with entries added
    /// before the failure. This method records nothing in lastError.
    /// </summary>
    public bool TryGetSignatureParts(long index, out List<byte[]> certificates, out List<byte[]> revocations, out List<byte[]> references, out List<string> algorithms)
    {

        certificates = new List<byte[]>();
        revocations = new List<byte[]>();
        references = new List<byte[]>();
        algorithms = new List<string>();
        try
        {
            System.Collections.IEnumerator enumerator;
            SignerInfo signer;

            SignedAttribute certificadoFirmante;
            SignedAttribute listaCertificadoOCSP;
            SignedAttribute listaCertificadoCRLs;
            SignedAttribute listaCertificadoEncapsulados;

            csg certificadosCA;
            aa listaReferencias;
            crx listaCertificados;
            ag valoresEncapsulados;

            CipherTransform hash;
            byte[] aux;
            byte[] aux2;

            bool ret = false;
            /*Extraemos SI para sacar estructuras para verificar TST*/
            SignerInfoCollection signers = this.signedData.aazu();
            // Only the upper bound is checked. The positioning that follows walks the enumerator
            // in the same way as GetSignerInfo.
            if (index >= signers.mkp())
            {
                throw new Exception("El id del si pasado, no existe");
            }

            enumerator = signers.zpw().GetEnumerator();
            enumerator.Reset();
            for (int i = 0; i <= index; i++)
            {
                enumerator.MoveNext();
            }
            signer = (SignerInfo)enumerator.Current;
            // A null zpt() and any of the four required attributes being missing both end in false
            // through the shared catch.
            if (signer.zpt() == null)
            {
                throw new Exception("Actualmente la clase no soporta la firma TST en firmas PDF");
            }

            certificadoFirmante = signer.zpt()[AttributeOids.ieq];
            listaCertificadoOCSP = signer.zpt()[AttributeOids.ier];
            listaCertificadoCRLs = signer.zpt()[AttributeOids.ies];
            listaCertificadoEncapsulados = signer.zpt()[AttributeOids.iet];

            if (certificadoFirmante == null || listaCertificadoOCSP == null || listaCertificadoCRLs == null || listaCertificadoEncapsulados == null)
            {
                throw new Exception("Actualmente la clase no soporta la firma TST en firmas PDF");
            }

            // The first value of each of the four attributes goes through csg.usy, aa.euj, crx.urx
            // and ag.ewh respectively.
            certificadosCA = csg.usy(certificadoFirmante.zkw()[0]);
            listaReferencias = aa.euj(listaCertificadoOCSP.zkw()[0]);
            listaCertificados = crx.urx(listaCertificadoCRLs.zkw()[0]);
            valoresEncapsulados = ag.ewh(listaCertificadoEncapsulados.zkw()[0]);

            /*Verificamos los stamp que correspondan a certificados de CA firmantes*/
            foreach (vb ets in certificadosCA.usy())
            {
                // algorithms collects each distinct digest algorithm dotted id once, in first-seen
                // order, across both loops.
                if (!algorithms.Contains(ets.hoe().hpm().__nfaf6582caaa63e062ee1b7e8().GetDottedId()))
                {
                    /*Añadimos el objeto del que se ha validado el TST*/
                    algorithms.Add(ets.hoe().hpm().__nfaf6582caaa63e062ee1b7e8().GetDottedId());
                }
                // The digest is chosen per entry from that entry's own algorithm identifier, and
                // one instance is reused for every candidate certificate.
                hash = GetDigest(ets.hoe().hpm().__nfaf6582caaa63e062ee1b7e8().GetDottedId());
                ret = false;
                // Each candidate's bytes go through the three-argument call, then aux, sized from
                // __nc120d60d1ebf4f592002ba0c(), goes through the two-argument call. The Base64
                // form of aux is compared with the Base64 form of ypz().
                foreach (CertificateSource certif in listaCertificados.urx())
                {
                    aux2 = certif.esv();
                    aux = new byte[hash.__nc120d60d1ebf4f592002ba0c()];
                    hash.__n6ee19010d04d32bcf601003c(aux2, 0, aux2.Length);
                    hash.__n6ee19010d04d32bcf601003c(aux, 0);
                    // Comparing the Base64 strings compares the byte contents, and the first
                    // candidate that matches wins.
                    if (Convert.ToBase64String(ets.hoe().ypz()) == Convert.ToBase64String(aux))
                    {
                        certificates.Add(aux2);
                        ret = true;
                        break;
                    }
                }
                // Every entry must match some certificate; a single unmatched entry makes the
                // whole call return false.
                if (!ret)
                {
                    throw new Exception("El certificado del TST de OCSP no coincide");
                }
            }
            /*Verificamos los stamp que correspondan a respuestas CRLs y OCSPs*/
            foreach (ar customReferencesValidation in listaReferencias.euj())
            {
                // A reference with a non-null exu() is checked against the ewh() values and its
                // match goes to revocations. Otherwise, one with a non-null yef() is checked
                // against ydy() and its match goes to references. A reference with both null is
                // skipped.
                if (customReferencesValidation.exu() != null)
                {
                    if (!algorithms.Contains(customReferencesValidation.exu().ewn()[0].exk().hpm().__nfaf6582caaa63e062ee1b7e8().GetDottedId()))
                    {
                        /*Añadimos el objeto del que se ha validado el TST*/
                        algorithms.Add(customReferencesValidation.exu().ewn()[0].exk().hpm().__nfaf6582caaa63e062ee1b7e8().GetDottedId());
                    }
                    // Only element [0] of ewn() supplies the algorithm and the expected ypz()
                    // value.
                    hash = GetDigest(customReferencesValidation.exu().ewn()[0].exk().hpm());
                    ret = false;
                    foreach (ItemRecord certif in valoresEncapsulados.ewh())
                    {
                        aux2 = certif.esv();
                        aux = new byte[hash.__nc120d60d1ebf4f592002ba0c()];
                        hash.__n6ee19010d04d32bcf601003c(aux2, 0, aux2.Length);
                        hash.__n6ee19010d04d32bcf601003c(aux, 0);
                        if (Convert.ToBase64String(customReferencesValidation.exu().ewn()[0].exk().ypz()) == Convert.ToBase64String(aux))
                        {
                            revocations.Add(aux2);
                            ret = true;
                            break;
                        }
                    }
                    if (!ret)
                    {
                        throw new Exception("El certificado del TST de CRL no coincide");
                    }
                }
                else if (customReferencesValidation.yef() != null)
                {
                    if (!algorithms.Contains(customReferencesValidation.yef().hml()[0].yps().hpm().__nfaf6582caaa63e062ee1b7e8().GetDottedId()))
                    {
                        /*Añadimos el objeto del que se ha validado el TST*/
                        algorithms.Add(customReferencesValidation.yef().hml()[0].yps().hpm().__nfaf6582caaa63e062ee1b7e8().GetDottedId());
                    }
                    // Only element [0] of hml() is used here, mirroring the exu() branch.
                    hash = GetDigest(customReferencesValidation.yef().hml()[0].yps().hpm());
                    ret = false;
                    foreach (CertificateContainer certif in valoresEncapsulados.ydy())
                    {
                        aux2 = certif.esv();
                        aux = new byte[hash.__nc120d60d1ebf4f592002ba0c()];
                        hash.__n6ee19010d04d32bcf601003c(aux2, 0, aux2.Length);
                        hash.__n6ee19010d04d32bcf601003c(aux, 0);
                        if (Convert.ToBase64String(customReferencesValidation.yef().hml()[0].yps().ypz()) == Convert.ToBase64String(aux))
                        {
                            references.Add(aux2);
                            ret = true;
                            break;
                        }
                    }
                    if (!ret)
                    {
                        throw new Exception("El certificado del TST de Certificados no coincide");
                    }
                }
            }
            // Reached only when every entry in all three loops found a match.
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Returns the esw() bytes of abab(), or null on failure.
    /// </summary>
    public byte[] GetSignedData()
    {
        byte[] aux = null;
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
            aux = signedData.abab().esw();
        }
        catch (Exception e)
        {
            lastError = "Exception en caw:" + e.ToString();
            aux = null;
        }
        return aux;
    }

    /// <summary>
    /// A null zxq() gives a null result without an exception, so lastError is not updated in that
    /// case.
    /// </summary>
    public byte[] GetSignatureValue()
    {
        byte[] aux = null;
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
            if (cql.uji(signedData.abab().zxq()).aawr().zxq() != null)
            {
                // The non-null value is cast to bjy; a value of another type throws and is
                // reported through lastError.
                aux = ((bjy)cql.uji(signedData.abab().zxq()).aawr().zxq()).GetBytes();
            }
            else
            {
                aux = null;
            }
        }
        catch (Exception e)
        {
            lastError = "Exception en caw:" + e.ToString();
            aux = null;
        }
        return aux;
    }

    /// <summary>
    /// Reads the last element of zpp().yfk() and requires it to be an attribute of type bbw.nhh.
    /// Its first value is parsed through ba.ezb. The text from yej().__n350b1e534db596a6483dffea()
    /// is then searched line by line, splitting on '\n', and the first line containing "UTCTime="
    /// supplies the result.
    /// </summary>
    public string GetSignerCommonName(long index)
    {
        string data_aux = string.Empty;
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
            /*Obtenemos el signerInfo*/
            SignerInfo si;
            this.GetSignerInfo(index, out si);
            SignedAttribute attribute = SignedAttribute.GetInstance((brj)si.zpp().yfk()[(int)(si.zpp().yfk().__nd06551ee709d229999bbced1() - 1)]);
            if (attribute == null || !attribute.lnw().etu(bbw.nhh))
            {
                throw new Exception("El atributo signing time no existe en la firma");
            }
            if (ba.ezb(attribute.zkw()[0]).yej() == null)
            {
                throw new Exception("El atributo signing time no existe en la firma");
            }
            foreach (string line in ba.ezb(attribute.zkw()[0]).yej().__n350b1e534db596a6483dffea().Split('\n'))
            {
                if (line.Contains("UTCTime="))
                {
                    // The substring starts at the marker, and Replace removes every "UTCTime="
                    // occurrence. For example, "ab UTCTime=123" gives "UTCTime=123" and then
                    // "123". A trailing '\r' on the line would be kept.
                    data_aux = line.Substring(line.IndexOf("UTCTime=")).Replace("UTCTime=", string.Empty);
                    break;
                }
            }
            // No matching line, or a line holding only the marker, leaves the result empty. That
            // path throws so that lastError is set, and string.Empty is returned.
            if (data_aux == string.Empty)
            {
                throw new Exception("El atributo signing time no existe en la firma");
            }
        }
        catch (Exception ex)
        {
            lastError = "Exception en caw:" + ex.ToString();
            data_aux = string.Empty;
        }
        return data_aux;
    }

    /// <summary>
    /// Returns null, with lastError set, when the AttributeOids.icm attribute is absent or its
    /// first value is not a cbt.
    /// </summary>
    public System.Nullable<DateTime> GetSigningTime(long index)
    {
        System.Nullable<DateTime> dataTime;
        dataTime = null;
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
            /*Obtenemos el signerInfo*/
            SignerInfo si;
            this.GetSignerInfo(index, out si);
            if (si.zpn()[AttributeOids.icm] == null)
            {
                throw new Exception("El SignatureTime no existe en la firma");
            }
            dataTime = ((cbt)si.zpn()[AttributeOids.icm].zkw()[0]).zkp();
        }
        catch (Exception ex)
        {
            lastError = "Exception en caw:" + ex.ToString();
            dataTime = null;
        }
        return dataTime;
    }

    /// <summary>
    /// Static, so it does not touch valid or lastError and reports failure only through its return
    /// value. Outputs assigned before the failure point keep their values. For example,
    /// algorithmOid can be filled while policyOid stays empty, and notBefore stays
    /// DateTime.MaxValue unless its own step was reached.
    /// </summary>
    public static bool TryParseCertificate(byte[] data, out string policyOid, out string algorithmOid, out string extra, out DateTime notBefore, out DateTime? notAfter)
    {
        policyOid = string.Empty;
        algorithmOid = string.Empty;
        extra = string.Empty;
        notBefore = DateTime.MaxValue;
        notAfter = null;
        try
        {
            brj signature = (brj)Asn1Sequence.GetInstance(Asn1Value.FromByteArray(data));
            // Element [0] must be a sequence whose first element is an identifier, and element [1]
            // must be a sequence; otherwise the casts throw.
            algorithmOid = Asn1ObjectIdentifier.qjl(((brj)signature[0])[0]).GetDottedId();
            brj signedContent = (brj)signature[1];
            // The third element is optional. When it is present, its bytes, cast to bjy, are
            // returned as Base64 text in extra.
            if (((Asn1Sequence)signature).GetCount() > 2)
            {
                extra = Convert.ToBase64String(((bjy)Asn1Extension.hmd(signature[2])).GetBytes());
            }
            policyOid = Asn1ObjectIdentifier.qjl(signedContent[0]).GetDottedId();
            // Element [4] of signedContent must be a sequence whose first element is itself a
            // sequence. Its first entry gives notBefore, and its optional second entry gives
            // notAfter.
            brj validity = (brj)((brj)signedContent[4])[0];
            notBefore = q.eth(validity[0]).ycv();
            if (((Asn1Sequence)validity).GetCount() > 1)
            {
                notAfter = q.eth(validity[1]).ycv();
            }
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Any failure, including an out-of-range index, maps to TSTNotPresent with lastError set.
    /// </summary>
    public SignedContainer.ValidationStatus GetValidationStatus(long index)
    {
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
            return EvaluateValidationStatus(index);
        }
        catch (Exception ex)
        {
            lastError = "Exception en caw:" + ex.ToString();
            return SignedContainer.ValidationStatus.TSTNotPresent;
        }
    }

    private SignedContainer.ValidationStatus EvaluateValidationStatus(long index)
    {
        SignerInfo si;
        this.GetSignerInfo(index, out si);
        return this.EvaluateValidationStatus(si);
    }

    /// <summary>
    /// The checks run in a fixed order and the first rule that applies decides. For example, a
    /// signer that has iej, ieq and ier but lacks ies, and that carries both timeStampOid and
    /// ax.eyr, returns Presentesellonovalido, because timeStampOid is tested before ax.eyr.
    /// Reordering these tests changes results.
    /// </summary>
    private SignedContainer.ValidationStatus EvaluateValidationStatus(SignerInfo signer)
    {
        if ((signer.zpt() == null) || (signer.zpt()[AttributeOids.iej] == null))
        {
            // All three outputs go into one variable because only the boolean result is used here.
            string foo;
            if (!this.ReadSignerIdentity(signer, out foo, out foo, out foo))
            {
                return SignedContainer.ValidationStatus.Useless_Certificates_And_Revocation;
            }

            return SignedContainer.ValidationStatus.Useful_Revocation_Values;
        }
        // Reached only when zpt() exists and contains AttributeOids.iej.
        if ((signer.zpt()[AttributeOids.ieq] == null) || (signer.zpt()[AttributeOids.ier] == null))
        {
            if (signer.zpt()[new Asn1ObjectIdentifier(timeStampOid)] != null)
            {
                return SignedContainer.ValidationStatus.Presentesellonovalido;
            }

            return SignedContainer.ValidationStatus.ExpiredTST;
        }
        // Here ieq and ier are both present. timeStampOid is tested first, then ax.eyr, then
        // ax.eys.
        if ((signer.zpt()[AttributeOids.ies] == null) || (signer.zpt()[AttributeOids.iet] == null))
        {
            if (signer.zpt()[new Asn1ObjectIdentifier(timeStampOid)] != null)
            {
                return SignedContainer.ValidationStatus.Presentesellonovalido;
            }
            if (signer.zpt()[ax.eyr] != null)
            {
                return SignedContainer.ValidationStatus.Archiveconcontrafirma;
            }
            if (signer.zpt()[ax.eys] != null)
            {
                return SignedContainer.ValidationStatus.Archiveconsellotiempocontra;
            }

            return SignedContainer.ValidationStatus.TSTUseless;
        }
        /*Todas las propiedades necesarias están presentes*/
        if ((signer.zpt()[ax.eyu] == null) && (signer.zpt()[new Asn1ObjectIdentifier(timeStampOid)] == null))
        {
            if (signer.zpt()[ax.eyr] != null)
            {
                return SignedContainer.ValidationStatus.SelloArchiveConRevocaciones;
            }
            if (signer.zpt()[ax.eys] != null)
            {
                return SignedContainer.ValidationStatus.Archiveconcontrafirmamasellotiempo;
            }

            return SignedContainer.ValidationStatus.SelloArchiveSinRevocaciones;
        }

        return SignedContainer.ValidationStatus.Presentesellonovalido;
    }

    /// <summary>
    /// Members are numbered 0 to 4. Sellonovalido (0) doubles as the failure result of
    /// GetCheckResult.
    /// </summary>
    public enum CheckResult : int { Sellonovalido = 0, Nosello, SellobuenonoSello, Sellocaducado, Sellovalido }

    /// <summary>
    /// Exceptions raised by EvaluateCheckResult outside its own try block, such as a bad entry
    /// found by ReadArchiveRevocations, end here as Sellonovalido with lastError set.
    /// </summary>
    public SignedContainer.CheckResult GetCheckResult(long index)
    {
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
            return EvaluateCheckResult(index);
        }
        catch (Exception ex)
        {
            lastError = "Exception en caw:" + ex.ToString();
            return SignedContainer.CheckResult.Sellonovalido;
        }
    }

    private SignedContainer.CheckResult EvaluateCheckResult(long index)
    {
        SignerInfo si;
        this.GetSignerInfo(index, out si);
        return EvaluateCheckResult(si);
    }

    /// <summary>
    /// The four checks must all pass, or the result is Sellonovalido with no message recorded. The
    /// tests after them run in order, and each one returns early.
    /// </summary>
    private SignedContainer.CheckResult EvaluateCheckResult(SignerInfo signer)
    {
        try
        {
            this.CheckContentType(signer, null);
            this.CheckMessageDigest(signer);
            // Passing false means that a signer carrying single-valued SigningCertificate and
            // SigningCertificateV2 attributes together fails this step.
            this.CheckTimeStamp(signer, false);
            this.CheckSigningTime(signer);
        }
        catch
        {
            return SignedContainer.CheckResult.Sellonovalido;
        }
        /*Existe sello*/
        if ((signer.zpt() == null) || (signer.zpt()[AttributeOids.iej] == null))
        {
            return SignedContainer.CheckResult.Nosello;
        }
        /*Si hay presencia de revocaciones*/
        if ((ReadUnsignedSequences().Count == 0) && (ReadArchiveRevocations().Count == 0))
        {
            return SignedContainer.CheckResult.SellobuenonoSello;
        }

        // Any one of the eleven keys tested by HasArchiveAttributes gives Sellonovalido.
        if (HasArchiveAttributes(signer))
        {
            return SignedContainer.CheckResult.Sellonovalido;
        }

        // timeStampOid is not among HasArchiveAttributes' keys, so at this point it alone
        // separates Sellocaducado from Sellovalido.
        if (signer.zpt()[new Asn1ObjectIdentifier(timeStampOid)] == null)
        {
            return SignedContainer.CheckResult.Sellocaducado;
        }

        return SignedContainer.CheckResult.Sellovalido;
    }

    /// <summary>
    /// On an exception, the three outputs are null. On a plain false from ReadSignerIdentity, they
    /// are string.Empty or partly filled.
    /// </summary>
    public bool TryGetSignerIdentity(long index, out string certificateOid, out string hashAlgorithm, out string certificateHash)
    {
        try
        {
            if (!valid) { throw new Exception("La firma no se ha podido leer correctamente"); }
            return ReadSignerIdentity(index, out certificateOid, out hashAlgorithm, out certificateHash);
        }
        catch (Exception ex)
        {
            lastError = "Exception en caw:" + ex.ToString();

            certificateOid = null;
            hashAlgorithm = null;
            certificateHash = null;
            return false;
        }
    }

    private bool ReadSignerIdentity(long index, out string certificateOid, out string hashAlgorithm, out string certificateHash)
    {
        SignerInfo si;
        this.GetSignerInfo(index, out si);

        return this.ReadSignerIdentity(si, out certificateOid, out hashAlgorithm, out certificateHash);
    }

    /// <summary>
    /// Requires an AttributeOids.iek attribute with at least one value. Only the first value is
    /// read, cast to brj, and parsed through al.ewy. Any exception returns false, and outputs
    /// already assigned keep their values, so certificateOid can be set while the other two stay
    /// empty.
    /// </summary>
    private bool ReadSignerIdentity(SignerInfo signer, out string certificateOid, out string hashAlgorithm, out string certificateHash)
    {
        certificateOid = string.Empty;
        hashAlgorithm = string.Empty;
        certificateHash = string.Empty;
        try
        {
            if (signer.zpn()[AttributeOids.iek] != null && signer.zpn()[AttributeOids.iek].zkw().__nd06551ee709d229999bbced1() > 0)
            {
                al signingCertificateV1 = al.ewy((brj)signer.zpn()[AttributeOids.iek].zkw()[0]);
                /*Obtenemos los resultados*/
                certificateOid = signingCertificateV1.ewy().GetDottedId();
                hashAlgorithm = signingCertificateV1.yec().hop().__nfaf6582caaa63e062ee1b7e8().GetDottedId();
                // The hash is returned as Base64 text.
                certificateHash = Convert.ToBase64String(signingCertificateV1.yec().ypx());
                return true;
            }
            else
            {
                return false;
            }
        }
        catch
        {
            return false;
        }
    }
    /// <summary>
    /// Extracts the dotted id and defers to the string overload, so both overloads choose the
    /// digest through DigestFactory.GetDigest in the same way.
    /// </summary>
    private static CipherTransform GetDigest(yd algorithm)
    {
        return GetDigest(algorithm.__nfaf6582caaa63e062ee1b7e8().GetDottedId());
    }

    private static CipherTransform GetDigest(string algorithmOid)
    {
        /*Obtenemos el OID del algoritmo de HASH*/
        CipherTransform aux = DigestFactory.GetDigest(algorithmOid);
        return aux;
    }

    /// <summary>
    /// SigningCertificate is tested before SigningCertificateV2, so when both are present, the V2
    /// attribute is not consulted. Only GetCerts()[0] is used in either branch. Candidates are
    /// tried in store order and the first match is returned. If neither attribute exists or nothing
    /// matches, this throws.
    /// </summary>
    private void FindTimeStampCertificate(SignerInfo signer, out CertificateInfo certificate)
    {
        /*Devuelve el certificado que ha firmado el timestamp con el que se ha construido el sello.*/
        certificate = null;
        string hashtimestamp;

        brc<CertificateInfo> colcertificados = signedData.aazw();

        hashtimestamp = string.Empty;
        if (signer.zpn()[AttributeOids.SigningCertificate] != null)
        {
            SigningCertificateV1 TSTokenVd = SigningCertificateV1.GetInstance(signer.zpn()[AttributeOids.SigningCertificate].zkw()[0].__n0656c9eea49839513aa5c927());

            foreach (CertificateInfo Cert in colcertificados.EnumerateMatches(null))
            {
                byte[] b, b2;
                // When ypr() is present, a candidate must first pass the sft() test against the
                // first name of ypr() and the equality of ytv().GetValue() with
                // __n81a671fd483ed92e4eddbd50(). Only after that is its bxc digest compared with
                // hnh().
                if (TSTokenVd.GetCerts()[0].ypr() != null)
                {
                    if (Cert.IssuerDN.sft((DistinguishedNameParser)TSTokenVd.GetCerts()[0].ypr().ixg().iwa()[0].Name) && TSTokenVd.GetCerts()[0].ypr().ytv().GetValue().Equals(Cert.__n81a671fd483ed92e4eddbd50()))
                    {
                        // A fresh bxc instance is created for each candidate, so no state carries
                        // over between candidates.
                        CipherTransform sha1 = new bxc();
                        b = Cert.__n347e5b6e7428b80fe70524a5();
                        b2 = new byte[sha1.__nc120d60d1ebf4f592002ba0c()];
                        sha1.__n6ee19010d04d32bcf601003c(b, 0, b.Length);
                        sha1.__n6ee19010d04d32bcf601003c(b2, 0);
                        hashtimestamp = Convert.ToBase64String(TSTokenVd.GetCerts()[0].hnh());
                        if (Convert.ToBase64String(b2) == hashtimestamp)
                        {
                            certificate = Cert;
                            return;
                        }
                    }
                }
                else
                {
                    //No está completo (no hay issuer or Serial Number), comparamos con el Hash del Cert, por si acaso.
                    CipherTransform sha1_2 = new bxc();
                    // Without ypr(), only the bxc digest of each candidate is compared with hnh().
                    byte[] b_2 = Cert.__n347e5b6e7428b80fe70524a5();
                    byte[] b22_2 = new byte[sha1_2.__nc120d60d1ebf4f592002ba0c()];
                    sha1_2.__n6ee19010d04d32bcf601003c(b_2, 0, b_2.Length);
                    sha1_2.__n6ee19010d04d32bcf601003c(b22_2, 0);
                    hashtimestamp = Convert.ToBase64String(TSTokenVd.GetCerts()[0].hnh());
                    if (Convert.ToBase64String(b22_2) == hashtimestamp)
                    {
                        certificate = Cert;
                        return;
                    }
                }

            }
        }
        else if (signer.zpn()[AttributeOids.SigningCertificateV2] != null)
        {
            // The V2 branch follows the same two paths, keyed on ypv(). The digest comes from the
            // entry's own hoj() algorithm, and the expected value comes from ypu().
            SigningCertificateV2 TSTokenVdECDSA = SigningCertificateV2.GetInstance(signer.zpn()[AttributeOids.SigningCertificateV2].zkw()[0].__n0656c9eea49839513aa5c927());

            foreach (CertificateInfo Cert in colcertificados.EnumerateMatches(null))
            {
                /*Comparamos issuer y serial con el issuerName y el serial del certificado*/
                byte[] b, b2;
                if (TSTokenVdECDSA.GetCerts()[0].ypv() != null)
                {
                    if (Cert.IssuerDN.sft((DistinguishedNameParser)TSTokenVdECDSA.GetCerts()[0].ypv().ixg().iwa()[0].Name) && TSTokenVdECDSA.GetCerts()[0].ypv().ytv().GetValue().Equals(Cert.__n81a671fd483ed92e4eddbd50()))
                    {
                        CipherTransform sha1_2ECDSA = GetDigest(TSTokenVdECDSA.GetCerts()[0].hoj());

                        b = Cert.__n347e5b6e7428b80fe70524a5();
                        b2 = new byte[sha1_2ECDSA.__nc120d60d1ebf4f592002ba0c()];
                        sha1_2ECDSA.__n6ee19010d04d32bcf601003c(b, 0, b.Length);
                        sha1_2ECDSA.__n6ee19010d04d32bcf601003c(b2, 0);
                        hashtimestamp = Convert.ToBase64String(TSTokenVdECDSA.GetCerts()[0].ypu());
                        if (Convert.ToBase64String(b2) == hashtimestamp)
                        {
                            certificate = Cert;
                            return;
                        }
                    }
                }
                else
                {
                    CipherTransform sha1_2ECDSA = GetDigest(TSTokenVdECDSA.GetCerts()[0].hoj());

                    b = Cert.__n347e5b6e7428b80fe70524a5();
                    b2 = new byte[sha1_2ECDSA.__nc120d60d1ebf4f592002ba0c()];
                    sha1_2ECDSA.__n6ee19010d04d32bcf601003c(b, 0, b.Length);
                    sha1_2ECDSA.__n6ee19010d04d32bcf601003c(b2, 0);
                    hashtimestamp = Convert.ToBase64String(TSTokenVdECDSA.GetCerts()[0].ypu());
                    if (Convert.ToBase64String(b2) == hashtimestamp)
                    {
                        certificate = Cert;
                        return;
                    }
                }

            }
        }


        // Reached after both branches fail to return, or when the signer has neither attribute.
        throw new Exception("No se ha encontrado el certificado firmante de un TST");
    }

    /// <summary>
    /// Walks the enumerator index+1 times, so the current element is the signer at zero-based
    /// position index. For example, index 2 takes three MoveNext calls and yields the third signer.
    /// The cost is linear in index, and each call restarts from the beginning.
    /// </summary>
    private void GetSignerInfo(long index, out SignerInfo signer)
    {
        signer = null;
        SignerInfoCollection si = this.signedData.aazu();
        // mkp() is the bound here. Index mkp() and above throws before the enumerator is touched.
        if (index >= si.mkp())
        {
            throw new Exception("El id del si pasado, no existe");
        }
        /*Buscamos el signerinfo requerido*/
        System.Collections.IEnumerator entrador = si.zpw().GetEnumerator();
        entrador.Reset();
        for (int i = 0; i <= index; i++)
        {
            entrador.MoveNext();
        }
        signer = (SignerInfo)entrador.Current;
    }

    /// <summary>
    /// Throws unless four things hold: the ContentType attribute exists, it has exactly one value,
    /// that value equals signer.zpg(), and zpg() equals expected when expected is non-null. Because
    /// &amp;&amp; binds tighter than ||, the expected test is skipped entirely when expected is
    /// null.
    /// </summary>
    private void CheckContentType(SignerInfo signer, Asn1ObjectIdentifier expected)
    {
        /*Comprueba el contenttype del firmante*/
        if (signer.zpn()[AttributeOids.ContentType] == null || signer.zpn()[AttributeOids.ContentType].zkw().__nd06551ee709d229999bbced1() != 1 || !((Asn1ObjectIdentifier)signer.zpn()[AttributeOids.ContentType].zkw()[0]).etu(signer.zpg()) || expected != null && !signer.zpg().etu(expected))
        {
            throw new Exception("El contenido de la firma no coincide");
        }
    }

    /// <summary>
    /// Passes only when the MessageDigest attribute exists with exactly one value. The value itself
    /// is not examined.
    /// </summary>
    private void CheckMessageDigest(SignerInfo signer)
    {
        if (signer.zpn()[AttributeOids.MessageDigest] == null || signer.zpn()[AttributeOids.MessageDigest].zkw().__nd06551ee709d229999bbced1() != 1)
        {
            throw new Exception("El SignatureTime no existe en la firma");
        }
    }

    /// <summary>
    /// A single-valued SigningCertificate is taken first. A single-valued SigningCertificateV2 then
    /// replaces it only when none was found or allowBoth is true; otherwise the combination throws.
    /// For example, with allowBoth false, V1 alone passes, V2 alone passes, and V1 plus V2 throws.
    /// </summary>
    private void CheckTimeStamp(SignerInfo signer, bool allowBoth)
    {
        Asn1Node tst = null;
        if (signer.zpn()[AttributeOids.SigningCertificate] != null && signer.zpn()[AttributeOids.SigningCertificate].zkw().__nd06551ee709d229999bbced1() == 1)
        {
            tst = SigningCertificateV1.GetInstance(signer.zpn()[AttributeOids.SigningCertificate].zkw()[0].__n0656c9eea49839513aa5c927());
        }
        if (signer.zpn()[AttributeOids.SigningCertificateV2] != null && signer.zpn()[AttributeOids.SigningCertificateV2].zkw().__nd06551ee709d229999bbced1() == 1)
        {

            // The non-short-circuit | gives the same result as || here, because both operands are
            // plain reads.
            if (tst == null | allowBoth)
            {
                tst = SigningCertificateV2.GetInstance(signer.zpn()[AttributeOids.SigningCertificateV2].zkw()[0].__n0656c9eea49839513aa5c927());
            }
            else
            {
                throw new Exception("El contenido de la firma no coincide");
            }
        }

        if (tst == null)
        {
            throw new Exception("El contenido de la firma no coincide");
        }
        // Whichever attribute was kept must list at least one certificate entry.
        if ((tst is SigningCertificateV1 && ((SigningCertificateV1)tst).GetCerts().Length < 1) || (tst is SigningCertificateV2 && ((SigningCertificateV2)tst).GetCerts().Length < 1))
        {
            throw new Exception("El contenido de la firma no coincide");
        }
    }

    /// <summary>
    /// Requires the AttributeOids.icm attribute with exactly one value, and that value must be a
    /// cbt.
    /// </summary>
    private void CheckSigningTime(SignerInfo signer)
    {
        if ((signer.zpn()[AttributeOids.icm] != null) && (signer.zpn()[AttributeOids.icm].zkw().__nd06551ee709d229999bbced1() == 1))
        {
            string tiempo_firma;
            if (signer.zpn()[AttributeOids.icm].zkw()[0] is cbt)
            {
                tiempo_firma = ((cbt)signer.zpn()[AttributeOids.icm].zkw()[0]).ToString();
            }
            else
            {
                throw new Exception("El atributo signing time no es correcto");
            }
            // IsMatch searches anywhere in the text, so any string containing twelve digits
            // followed by 'Z' passes, including one where those digits are the tail of a longer
            // digit run.
            System.Text.RegularExpressions.Regex rxp = new System.Text.RegularExpressions.Regex("[0-9]{6}[0-9]{6}Z");

            if (!rxp.IsMatch(tiempo_firma)) { throw new Exception("El contenido de la firma no coincide"); }

        }
        else
        {
            throw new Exception("El contenido de la firma no coincide");
        }

    }

    /// <summary>
    /// Returns true as soon as any one of eleven keys is present in zpt(): ieq, ier, ies and iet,
    /// revocationOid and revocationRefsOid, ax.eyr, eys, eyt and eyu, and extraAttributeOid. A null
    /// zpt() would make this throw, but EvaluateCheckResult only calls it after ruling that out.
    /// </summary>
    private bool HasArchiveAttributes(SignerInfo signer)
    {
        if (signer.zpt()[AttributeOids.ieq] != null || signer.zpt()[AttributeOids.ier] != null || signer.zpt()[new Asn1ObjectIdentifier(revocationOid)] != null || signer.zpt()[new Asn1ObjectIdentifier(revocationRefsOid)] != null || signer.zpt()[ax.eyr] != null || signer.zpt()[ax.eys] != null || signer.zpt()[AttributeOids.ies] != null || signer.zpt()[AttributeOids.iet] != null || signer.zpt()[ax.eyt] != null || signer.zpt()[ax.eyu] != null || signer.zpt()[new Asn1ObjectIdentifier(extraAttributeOid)] != null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
