using Lorbenia.Beldebex.BCCrypto.Crypto;
using Lorbenia.Beldebex.BCCrypto.Crypto.Generators;
using Lorbenia.Beldebex.BCCrypto.Crypto.Parameters;
using Lorbenia.Beldebex.BCCrypto.Security;
using System;

namespace Lorbenia.Beldebex.DSigner {
	/// <summary>
	/// Vytvorí EMSA-PSS zakódovanú správu (RFC 8017, 9.1.1) z dát, ktoré sa potom podpisujú
	/// "raw" RSA operáciou (token, mobilná aplikácia).
	/// </summary>
	public class PssDigestGenerator {
		private readonly IDigest contentDigest;
		private readonly IDigest mgfDigest;
		private readonly int saltLength;
		private readonly SecureRandom random = new SecureRandom();
		private int emBits;

		/// <summary>
		/// MGF1 s rovnakou hash funkciou, dĺžka soli = dĺžka hashu.
		/// </summary>
		public PssDigestGenerator(IDigest digest)
			: this(digest, digest, digest.GetDigestSize()) {
		}

		public PssDigestGenerator(IDigest contentDigest, IDigest mgfDigest, int saltLength) {
			this.contentDigest = contentDigest;
			this.mgfDigest = mgfDigest;
			this.saltLength = saltLength;
		}

		/// <param name="emBits">Dĺžka zakódovanej správy v bitoch (dĺžka modulu - 1).</param>
		public void Init(int emBits) {
			this.emBits = emBits;
			contentDigest.Reset();
		}

		public void BlockUpdate(byte[] input, int inOff, int length) {
			contentDigest.BlockUpdate(input, inOff, length);
		}

		public byte[] GenerateDigest() {
			int hLen = contentDigest.GetDigestSize();
			int emLen = (emBits + 7) / 8;
			if (emLen < hLen + saltLength + 2) {
				throw new DataLengthException("PssDigestGenerator: key too short for the digest and salt length.");
			}

			byte[] mHash = new byte[hLen];
			contentDigest.DoFinal(mHash, 0);

			byte[] salt = new byte[saltLength];
			random.NextBytes(salt);

			// H = Hash(0x00 x 8 || mHash || salt)
			byte[] h = new byte[hLen];
			contentDigest.BlockUpdate(new byte[8], 0, 8);
			contentDigest.BlockUpdate(mHash, 0, hLen);
			contentDigest.BlockUpdate(salt, 0, saltLength);
			contentDigest.DoFinal(h, 0);

			// EM = (DB xor MGF1(H)) || H || 0xBC, DB = PS || 0x01 || salt
			int dbLen = emLen - hLen - 1;
			byte[] em = new byte[emLen];
			em[dbLen - saltLength - 1] = 0x01;
			Array.Copy(salt, 0, em, dbLen - saltLength, saltLength);

			byte[] mask = new byte[dbLen];
			Mgf1BytesGenerator mgf = new Mgf1BytesGenerator(mgfDigest);
			mgf.Init(new MgfParameters(h));
			mgf.GenerateBytes(mask, 0, dbLen);
			for (int i = 0; i < dbLen; i++) {
				em[i] ^= mask[i];
			}
			em[0] &= (byte)(0xFF >> (8 * emLen - emBits));

			Array.Copy(h, 0, em, dbLen, hLen);
			em[emLen - 1] = 0xBC;

			return em;
		}
	}
}
