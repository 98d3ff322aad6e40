/*
 * Declares native entry points for Windows data protection (CryptProtectData and
 * CryptUnprotectData), for CryptDecodeObject, and for signing through the DSignerSvrHsm.dll
 * library. It also defines the structures these calls need. GetCertParams uses CryptDecodeObject
 * to turn an encoded RSA public key into a CryptoAPI public key blob. It then reads the blob's
 * header and returns the modulus and exponent as big-endian byte arrays.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

namespace Lorbenia.Kep.DSigner.Utils
{
    class NativeMethods
    {
        // Flags for CryptProtectData
        public const int CRYPTPROTECT_UI_FORBIDDEN = 0x01;
        public const int CRYPTPROTECT_LOCAL_MACHINE = 0x04;

        /// <summary>
        /// The private constructor blocks instances; all members are static.
        /// </summary>
        private NativeMethods()
        {
        }

        [DllImport("crypt32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool CryptProtectData(
            ref DataBlob pDataIn,
            string szDataDescr,
            ref DataBlob pOptionalEntropy,
            IntPtr pvReserved,
            ref CRYPTPROTECT_PROMPTSTRUCT pPromptStruct,
            int dwFlags,
            ref DataBlob pDataOut
            );

        /// <summary>
        /// This overload takes the prompt structure as a raw pointer so IntPtr.Zero can be passed,
        /// and it returns the BOOL as an int (non-zero on success) without capturing the last
        /// error.
        /// </summary>
        [DllImport("crypt32.dll", CharSet = CharSet.Unicode)]
        internal static extern int CryptProtectData(
            ref DataBlob pDataIn,
            string szDataDescr,
            ref DataBlob pOptionalEntropy,
            IntPtr pvReserved,
            IntPtr pPromptStruct,
            int dwFlags,
            ref DataBlob pDataOut
            );

        [DllImport("crypt32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool CryptUnprotectData(
            ref DataBlob pDataIn,
            string szDataDescr,
            ref DataBlob pOptionalEntropy,
            IntPtr pvReserved,
            ref CRYPTPROTECT_PROMPTSTRUCT pPromptStruct,
            int dwFlags,
            ref DataBlob pDataOut
            );

        /// <summary>
        /// Unlike the overload above, this one takes the description as a raw pointer and the
        /// prompt as IntPtr, so either can be passed as IntPtr.Zero.
        /// </summary>
        [DllImport("crypt32.dll", CharSet = CharSet.Unicode)]
        internal static extern int CryptUnprotectData(
            ref DataBlob pDataIn,
            IntPtr ppszDataDescr,
            ref DataBlob pOptionalEntropy,
            IntPtr pvReserved,
            IntPtr pPromptStruct,
            int dwFlags,
            ref DataBlob pDataOut
            );

        /// <summary>
        /// cbData must equal the number of bytes at pbData; the structure only carries the pointer
        /// and does not own or free the memory.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct DataBlob
        {
            public int cbData;
            public IntPtr pbData;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct CRYPTPROTECT_PROMPTSTRUCT
        {
            public int cbSize;
            public int dwPromptFlags;
            public IntPtr hwndApp;
            public String szPrompt;
        }

        // Define the PKCS #11 return values missing in the Cryptoki.cs header file.
        internal const int CKR_SLOT_NUMBER_INVALID = 0x00000202;
        internal const int CKR_ATTRIBUTE_LENGTH_INVALID = 0x00000200;


        /// <summary>
        /// Each input array is passed with its length; signData, hsmDeviceName and errorText are
        /// paired with ref lengths, and the call returns a uint status code.
        /// </summary>
        [DllImport("DSignerSvrHsm.dll")]
        public static extern uint SignData(byte[] dataSource, uint dataSourceLength, byte[] modulus, uint modulusLength, byte[] exponent,
            uint exponentLength, byte[] operatorPIN, uint operatorPINLength, byte[] signData, ref uint signDataLength, byte[] hsmDeviceName, ref uint hsmDeviceNameLength, byte[] errorText,
            ref uint errorTextLength);

        [DllImport("DSignerSvrHsm.dll")]
        public static extern uint FinalizeHSM();

        /// <summary>
        /// This is a static field, not a const, but it reads the consts declared below, and those
        /// are compile-time values, so their order is irrelevant; the value is 0x00010001.
        /// </summary>
        public static uint ENCODING_TYPE = (X509_ASN_ENCODING | PKCS_7_ASN_ENCODING);
        public const uint X509_ASN_ENCODING = 0x00000001;
        public const uint PKCS_7_ASN_ENCODING = 0x00010000;
        /// <summary>
        /// Evaluates to 0x00080007.
        /// </summary>
        public const uint CERT_FIND_SUBJECT_STR = (8 << 16) | 7;
        /// <summary>
        /// CryptoAPI accepts a small integer in place of the struct-type string pointer, which is
        /// why lpszStructType is declared as uint.
        /// </summary>
        public const uint RSA_CSP_PUBLICKEYBLOB = 19;

        /// <summary>
        /// Matches the 20-byte CryptoAPI blob header (1+1+2 bytes, then four uint fields) with
        /// sequential layout; the modulus bytes follow it in the blob in little-endian order.
        /// </summary>
        public struct PUBKEYBLOBHEADERS
        {
            public byte bType;
            public byte bVersion;
            public Int16 reserved;
            public UInt32 aiKeyAlg;
            public UInt32 magic;
            public UInt32 bitlen;
            public UInt32 pubexp;
        }


        [DllImport("crypt32.dll")]
        public static extern bool CryptDecodeObject(
        uint CertEncodingType,
        uint lpszStructType,
        byte[] pbEncoded,
        uint cbEncoded,
        uint flags,
        [In, Out]byte[] pvStructInfo,
        ref uint cbStructInfo
        );

        /// <summary>
        /// Makes two CryptDecodeObject passes: the first, with a null buffer, only reports the blob
        /// size, and the second fills a buffer of that size. Any failure of the first pass throws.
        /// </summary>
        public static void GetCertParams(byte[] certPublicKey, out byte[] modulus, out byte[] exponent)
        {
            UInt32 publicKeyBlobSize = 0;
            byte[] publicKeyBlob = null;
            modulus = null;
            exponent = null;
            //first compute the length of the publikBlob bytes
            if (CryptDecodeObject(ENCODING_TYPE, RSA_CSP_PUBLICKEYBLOB, certPublicKey, (UInt32)certPublicKey.Length, 0, null, ref publicKeyBlobSize))
            //take the total bytes of the publicKeyBlob
            {
                //allocate memory and get byte data
                publicKeyBlob = new byte[publicKeyBlobSize];
                CryptDecodeObject(ENCODING_TYPE, RSA_CSP_PUBLICKEYBLOB, certPublicKey, (UInt32)certPublicKey.Length, 0, publicKeyBlob, ref publicKeyBlobSize);

            }
            else
            {
                throw new Exception("Couldn't decode publicKeyBlob from certificate publickey");
            }
            PUBKEYBLOBHEADERS headers = new PUBKEYBLOBHEADERS();
            // The first len (20) bytes are copied to unmanaged memory because PtrToStructure reads
            // from a pointer, not from a managed array.
            int len = Marshal.SizeOf(headers);
            IntPtr ptr = Marshal.AllocHGlobal(len);
            Marshal.Copy(publicKeyBlob, 0, ptr, len);

            headers = (PUBKEYBLOBHEADERS)Marshal.PtrToStructure(ptr, typeof(PUBKEYBLOBHEADERS));
            Marshal.FreeHGlobal(ptr);
            // pubexp is little-endian, so its bytes are reversed to big-endian and leading zeros
            // are skipped. For example, 65537 gives 01 00 01 00, then 00 01 00 01, then 01 00 01.
            byte[] exp = BitConverter.GetBytes(headers.pubexp);
            Array.Reverse(exp);
            int exponentIndex = 0;
            for (; exp[exponentIndex] == 0x00; exponentIndex++) { }
            exponent = new byte[exp.Length - exponentIndex];
            Array.Copy(exp, exponentIndex, exponent, 0, exp.Length - exponentIndex);
            // For a 2048-bit key this is 256 bytes, read from offset 20 and reversed because the
            // blob stores the modulus least significant byte first.
            int modulusLength = (int)headers.bitlen / 8;
            modulus = new byte[modulusLength];
            try
            {
                Array.Copy(publicKeyBlob, len, modulus, 0, modulusLength);
                Array.Reverse(modulus);
            }
            catch (Exception)
            {
                // A blob shorter than header plus modulus ends up here, and the original exception
                // is replaced by this message.
                throw new Exception("Problem getting modulus from publicKeyBlob");
            }
        }
    }
}
