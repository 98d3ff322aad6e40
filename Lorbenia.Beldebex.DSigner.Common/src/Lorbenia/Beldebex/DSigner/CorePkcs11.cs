using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows;
using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Net.Pkcs11Interop.Common;
using Net.Pkcs11Interop.HighLevelAPI;

namespace Lorbenia.Beldebex.DSigner
{
    /// <summary>
    /// Certificates and signatures on a PKCS#11 token. GetCertificates remembers the slot it read,
    /// and Sign uses the private key of that slot with the given CKA_ID. The PIN comes from
    /// ShowPinDialogMethod (TokenPinDisplayName for the login, SignaturePinDisplayName for a key
    /// that needs its own PIN); a token with a protected authentication path (PIN pad) shows the
    /// window of ShowPapDialogMethod while the PIN is entered on the reader.
    /// </summary>
    public static class CorePkcs11
    {
        private static readonly ILogger LOG = LoggerFactory.GetLogger(typeof(CorePkcs11).FullName);

        private static readonly Pkcs11InteropFactories factories = new Pkcs11InteropFactories();

        /// <summary>
        /// Set only by GetCertificates after every certificate was read, so a failed read leaves
        /// the previous slot in place for Sign. Being static, it is shared by all callers in the
        /// process.
        /// </summary>
        private static Slot currentSlot;

        /// <summary>Asks for a PIN; null means cancelled.</summary>
        public delegate string ShowPinDialog(string providerName, string pinName, int minPinLength, int maxPinLength, bool incorrectPin);

        /// <summary>Creates the notice window shown while the PIN is entered on the PIN pad.</summary>
        public delegate Window ShowPapDialog(string providerName, string pinName, bool incorrectPin);

        public static string TokenPinDisplayName { get; set; }

        public static string SignaturePinDisplayName { get; set; }

        public static ShowPinDialog ShowPinDialogMethod { get; set; }

        public static ShowPapDialog ShowPapDialogMethod { get; set; }

        /// <summary>A slot with a token, as the certificate dialog lists it.</summary>
        public sealed class Slot
        {
            public string Description { get; internal set; }
            public string TokenLabel { get; internal set; }
            public string TokenSerialNumber { get; internal set; }
            /// <summary>Core.SignatureAlgs names of the signing mechanisms the token offers.</summary>
            public List<string> SupportedMechanisms { get; internal set; }
            internal string ProviderName { get; set; }
            internal string LibraryPath { get; set; }
            internal ulong SlotId { get; set; }
        }

        /// <summary>
        /// Slots with a token present in the library, or null with errorMessage when the library
        /// cannot be used.
        /// </summary>
        public static List<Slot> GetSlots(string providerName, string libraryPath, out string errorMessage)
        {
            errorMessage = null;
            try
            {
                // Every call loads and disposes its own library instance, so no PKCS#11 handle
                // outlives a call; a later call finds the slot again by SlotId.
                using (IPkcs11Library library = factories.Pkcs11LibraryFactory.LoadPkcs11Library(factories, libraryPath, AppType.MultiThreaded))
                {
                    var slots = new List<Slot>();
                    foreach (ISlot slot in library.GetSlotList(SlotsType.WithTokenPresent))
                    {
                        ITokenInfo token = slot.GetTokenInfo();
                        List<CKM> mechanisms = slot.GetMechanismList();
                        var names = new List<string>();
                        if (mechanisms.Contains(CKM.CKM_RSA_PKCS))
                            names.Add(Core.SignatureAlgs.RSA.ToString());
                        // CKM_RSA_X_509 is raw RSA with no padding. The caller supplies an already
                        // PSS-encoded block, which is why this mechanism stands for RSAandMGF1.
                        if (mechanisms.Contains(CKM.CKM_RSA_X_509))
                            names.Add(Core.SignatureAlgs.RSAandMGF1.ToString());
                        if (mechanisms.Contains(CKM.CKM_DSA))
                            names.Add(Core.SignatureAlgs.DSA.ToString());
                        if (mechanisms.Contains(CKM.CKM_ECDSA))
                            names.Add(Core.SignatureAlgs.ECDSA.ToString());
                        slots.Add(new Slot
                        {
                            Description = slot.GetSlotInfo().SlotDescription,
                            TokenLabel = token.Label,
                            TokenSerialNumber = token.SerialNumber,
                            SupportedMechanisms = names,
                            ProviderName = providerName,
                            LibraryPath = libraryPath,
                            SlotId = slot.SlotId
                        });
                    }
                    return slots;
                }
            }
            catch (Exception ex)
            {
                LOG.Error("CorePkcs11.GetSlots: " + libraryPath, ex);
                errorMessage = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// The X.509 certificates on the token by their CKA_ID, or null with errorMessage. The slot
        /// becomes the one Sign uses.
        /// </summary>
        public static Dictionary<byte[], byte[]> GetCertificates(Slot slot, out string errorMessage)
        {
            errorMessage = null;
            try
            {
                var certificates = new Dictionary<byte[], byte[]>();
                Use(slot, session =>
                {
                    var attributes = factories.ObjectAttributeFactory;
                    foreach (IObjectHandle handle in session.FindAllObjects(new List<IObjectAttribute> {
                        attributes.Create(CKA.CKA_CLASS, CKO.CKO_CERTIFICATE), attributes.Create(CKA.CKA_CERTIFICATE_TYPE, CKC.CKC_X_509) }))
                    {
                        List<IObjectAttribute> values = session.GetAttributeValue(handle, new List<CKA> { CKA.CKA_ID, CKA.CKA_VALUE });
                        // A certificate without a CKA_ID gets an empty array as its key. Keys of
                        // type byte[] compare by reference, so two equal ids do not collide, and a
                        // lookup with a new array of the same bytes finds nothing; callers must
                        // enumerate the entries.
                        certificates.Add(values[0].GetValueAsByteArray() ?? new byte[0], values[1].GetValueAsByteArray());
                    }
                });
                currentSlot = slot;
                return certificates;
            }
            catch (Exception ex)
            {
                LOG.Error("CorePkcs11.GetCertificates", ex);
                errorMessage = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Signs data with the key of the last listed slot whose CKA_ID is ckaId. RSA data of the
        /// modulus length (a PSS-encoded block) is signed raw (CKM_RSA_X_509), other RSA data is a
        /// DigestInfo (see PrepareDigest) for CKM_RSA_PKCS; EC and DSA keys sign the digest.
        /// </summary>
        public static async Task<Core.SignResult> Sign(byte[] certificate, byte[] ckaId, byte[] data)
        {
            // Read once, so a GetCertificates call running meanwhile cannot switch the slot
            // halfway through.
            Slot slot = currentSlot;
            if (slot == null)
                return new Core.SignResult(null, "CorePkcs11.Sign: no token was read.");
            try
            {
                // Loading the library runs on the thread pool, off the calling thread, as do the
                // login and signing calls below.
                using (IPkcs11Library library = await Task.Run(() => factories.Pkcs11LibraryFactory.LoadPkcs11Library(factories, slot.LibraryPath, AppType.MultiThreaded)))
                {
                    ISlot tokenSlot = library.GetSlotList(SlotsType.WithTokenPresent).FirstOrDefault(s => s.SlotId == slot.SlotId)
                        ?? throw new InvalidOperationException("The token is no longer present.");
                    ITokenInfo token = tokenSlot.GetTokenInfo();
                    using (ISession session = tokenSlot.OpenSession(SessionType.ReadOnly))
                    {
                        // A cancelled PIN dialog returns an empty message while errors return a
                        // non-empty one, so callers can tell them apart.
                        if (!await Login(session, token, slot.ProviderName))
                            return new Core.SignResult(null, string.Empty);
                        try
                        {
                            var attributes = factories.ObjectAttributeFactory;
                            // When several private keys share the CKA_ID, the first one the token
                            // returns is used.
                            IObjectHandle key = session.FindAllObjects(new List<IObjectAttribute> {
                                attributes.Create(CKA.CKA_CLASS, CKO.CKO_PRIVATE_KEY), attributes.Create(CKA.CKA_ID, ckaId) }).FirstOrDefault()
                                ?? throw new InvalidOperationException("No private key with the certificate's CKA_ID on the token.");
                            List<IObjectAttribute> keyInfo = session.GetAttributeValue(key, new List<CKA> { CKA.CKA_KEY_TYPE, CKA.CKA_ALWAYS_AUTHENTICATE });
                            IMechanism mechanism = factories.MechanismFactory.Create(GetMechanism((CKK)keyInfo[0].GetValueAsUlong(), certificate, data));
                            // A key whose CKA_ALWAYS_AUTHENTICATE cannot be read is treated as not
                            // needing a second PIN.
                            bool alwaysAuthenticate = !keyInfo[1].CannotBeRead && keyInfo[1].GetValueAsBool();
                            if (!alwaysAuthenticate)
                                return new Core.SignResult(await Task.Run(() => session.Sign(mechanism, key, data)), null);

                            // Asks again after each wrong PIN until signing succeeds or the dialog
                            // is cancelled. Any limit on attempts is enforced by the token, not
                            // here.
                            for (bool incorrect = false; ; incorrect = true)
                            {
                                string pin = AskPin(slot.ProviderName, SignaturePinDisplayName, token, incorrect);
                                if (pin == null)
                                    return new Core.SignResult(null, string.Empty);
                                try
                                {
                                    // This overload passes the PIN for the key's own
                                    // authentication right before signing.
                                    return new Core.SignResult(await Task.Run(() => session.Sign(mechanism, key, pin, data)), null);
                                }
                                catch (Pkcs11Exception ex) when (ex.RV == CKR.CKR_PIN_INCORRECT)
                                {
                                }
                            }
                        }
                        finally
                        {
                            // Runs only after a successful Login, since Login sits outside this
                            // try. A failed or cancelled signature still logs out.
                            session.Logout();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LOG.Error("CorePkcs11.Sign", ex);
                return new Core.SignResult(null, "CorePkcs11.Sign: " + ex.Message);
            }
        }

        /// <summary>
        /// DER DigestInfo of the digest, the input of CKM_RSA_PKCS for a PKCS#1 v1.5 signature.
        /// </summary>
        public static byte[] PrepareDigest(byte[] digest, Core.DigestAlgs digestAlg)
        {
            // The hash AlgorithmIdentifier carries explicit NULL parameters, as PKCS#1 v1.5
            // expects. Example: a 32-byte SHA-256 digest gives a 51-byte DigestInfo.
            var algorithm = new AlgorithmIdentifier(new DerObjectIdentifier(Core.GetDigestAlgOid(digestAlg)), DerNull.Instance);
            return new DigestInfo(algorithm, digest).GetDerEncoded();
        }

        private static CKM GetMechanism(CKK keyType, byte[] certificate, byte[] data)
        {
            switch (keyType)
            {
                case CKK.CKK_RSA:
                    // The key length is in bits. Example: with a 2048-bit key, a 256-byte PSS
                    // block (2048 bits) goes to CKM_RSA_X_509, while a 51-byte SHA-256 DigestInfo
                    // (408 bits) goes to CKM_RSA_PKCS.
                    return data.Length * 8 >= Core.GetSignatureAlgKeyLength(certificate) ? CKM.CKM_RSA_X_509 : CKM.CKM_RSA_PKCS;
                case CKK.CKK_EC:
                    return CKM.CKM_ECDSA;
                case CKK.CKK_DSA:
                    return CKM.CKM_DSA;
                default:
                    throw new NotSupportedException("Unsupported key type " + keyType + ".");
            }
        }

        private static void Use(Slot slot, Action<ISession> action)
        {
            // The nesting of the using blocks closes the session before the library is disposed.
            using (IPkcs11Library library = factories.Pkcs11LibraryFactory.LoadPkcs11Library(factories, slot.LibraryPath, AppType.MultiThreaded))
            {
                ISlot tokenSlot = library.GetSlotList(SlotsType.WithTokenPresent).FirstOrDefault(s => s.SlotId == slot.SlotId)
                    ?? throw new InvalidOperationException("The token is no longer present.");
                using (ISession session = tokenSlot.OpenSession(SessionType.ReadOnly))
                    action(session);
            }
        }

        /// <summary>User login; false when the PIN dialog was cancelled.</summary>
        private static async Task<bool> Login(ISession session, ITokenInfo token, string providerName)
        {
            // With a PIN pad, no PIN dialog is shown and a wrong PIN is not retried; the exception
            // from Login reaches the caller.
            if (token.TokenFlags.ProtectedAuthenticationPath)
            {
                await LoginOnPinPad(session, providerName);
                return true;
            }
            for (bool incorrect = false; ; incorrect = true)
            {
                string pin = AskPin(providerName, TokenPinDisplayName, token, incorrect);
                if (pin == null)
                    return false;
                try
                {
                    await Task.Run(() => session.Login(CKU.CKU_USER, pin));
                    return true;
                }
                catch (Pkcs11Exception ex) when (ex.RV == CKR.CKR_PIN_INCORRECT)
                {
                }
            }
        }

        private static string AskPin(string providerName, string pinName, ITokenInfo token, bool incorrect)
        {
            if (ShowPinDialogMethod == null)
                throw new InvalidOperationException("No PIN dialog is set.");
            // MinPinLen and MaxPinLen are unsigned, and clamping to int.MaxValue keeps the cast
            // from turning a large value negative.
            return ShowPinDialogMethod(providerName, pinName, (int)Math.Min(token.MinPinLen, int.MaxValue), (int)Math.Min(token.MaxPinLen, int.MaxValue), incorrect);
        }

        /// <summary>Kept apart so the WPF window type is only touched for PIN-pad tokens.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static async Task LoginOnPinPad(ISession session, string providerName)
        {
            // incorrectPin is always false here because PIN-pad login is tried only once.
            Window window = ShowPapDialogMethod?.Invoke(providerName, TokenPinDisplayName, false);
            window?.Show();
            try
            {
                // A null PIN makes C_Login use the protected authentication path, so the PIN is
                // entered on the reader.
                await Task.Run(() => session.Login(CKU.CKU_USER, (string)null));
            }
            finally
            {
                window?.Close();
            }
        }
    }
}
