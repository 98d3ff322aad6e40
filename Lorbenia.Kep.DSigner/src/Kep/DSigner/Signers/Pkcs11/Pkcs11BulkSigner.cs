/*
 * Signs caller-supplied data with RSA private keys held on a PKCS#11 token, and lists the token's
 * certificates that have a matching private key. Initialize loads the module library and picks a
 * slot by a serial-and-label id, the same ids GetSlots returns as keys. SignHash and
 * GetCertificates both go through initSession, which opens a read-only session and logs the user
 * in on demand. doLogin asks for PINs through the EnterPINHandler and keeps each one encrypted in
 * a field, so later calls reuse it. clearVars releases the library and session and forgets the
 * cached PINs.
 */
using Lorbenia.Kep.DSigner.Error;
using Lorbenia.Kep.DSigner.Utils;
using Net.Pkcs11Interop.Common;
using Net.Pkcs11Interop.HighLevelAPI;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace Lorbenia.Kep.DSigner.Signers.Pkcs11
{
	public class Pkcs11BulkSigner : MarshalByRefObject, ISigner
	{
		/// <summary>
		/// Returns the PIN the user entered, or null to cancel; a null result makes doLogin throw
		/// PIN_INTERRUPT.
		/// </summary>
		public delegate string EnterPINHandler(string providerName, string pinType, int minLength, int maxLength);

		/// <summary>
		/// Holds the user PIN only in its encrypted form from encrypt; null means the next user
		/// login must prompt again.
		/// </summary>
		private string userPIN;

		/// <summary>
		/// Encrypted PIN for context-specific logins, which are requested by keys that demand
		/// authentication before every signature.
		/// </summary>
		private string csPIN;

		private Net.Pkcs11Interop.HighLevelAPI.Pkcs11 pkcs11;

		private Net.Pkcs11Interop.HighLevelAPI.Session session;

		private Net.Pkcs11Interop.HighLevelAPI.Slot slot;

		private Net.Pkcs11Interop.HighLevelAPI.TokenInfo token;

		private string providerName;

		/// <summary>
		/// Set from the certificate on each SignHash call and used as search attributes, so only
		/// the private key paired with that certificate is found.
		/// </summary>
		private byte[] modulus;

		private byte[] exponent;

		private EnterPINHandler enterPinHandler;

		public Pkcs11BulkSigner(EnterPINHandler enterPinHandler)
		{
			this.enterPinHandler = enterPinHandler;
		}

		/// <summary>
		/// Both the finalizer and Dispose call clearVars, which checks for null before disposing,
		/// so calling it more than once is harmless.
		/// </summary>
		~Pkcs11BulkSigner()
		{
			Dispose();
		}

		public void Dispose()
		{
			clearVars();
		}

		public void Initialize(string providerName, string libPath, string slotId)
		{
			try
			{
				// Re-initializing first drops any earlier library, session and cached PINs, so
				// PINs from a previous slot are never reused.
				clearVars();
				this.providerName = providerName;
				pkcs11 = new Net.Pkcs11Interop.HighLevelAPI.Pkcs11(libPath, AppType.MultiThreaded);
				// The first slot whose token's serial and label match slotId is used; if two
				// tokens had the same id, the later one would never be picked.
				foreach (Net.Pkcs11Interop.HighLevelAPI.Slot item in pkcs11.GetSlotList(SlotsType.WithTokenPresent))
				{
					string itemSlotId = formatSlotId(item.GetTokenInfo());
					if (itemSlotId == slotId)
					{
						slot = item;
						break;
					}
				}
				if (slot == null)
				{
					throw new SignerException(ErrorCode.EMPTY_SLOT, ErrorMessagesReader.GetErrorMessage(ErrorCode.EMPTY_SLOT), "Pkcs11BulkSigner.Initialize 11: slot is not found");
				}
			}
			catch (SignerException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new SignerException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "Pkcs11BulkSigner.Initialize 10: unexpected exception: " + ex.ToString());
			}
		}

		private static string formatSlotId(Net.Pkcs11Interop.HighLevelAPI.TokenInfo tokenInfo)
		{
			return tokenInfo.SerialNumber + "_" + tokenInfo.Label;
		}

		private void initSession()
		{
			// Once slot, session and token are all set this call does nothing, so the session
			// state is checked only when one of them is missing.
			if (slot == null || session == null || token == null)
			{
				if (slot == null)
				{
					throw new SignerException(ErrorCode.EMPTY_SLOT, ErrorMessagesReader.GetErrorMessage(ErrorCode.EMPTY_SLOT), "Pkcs11BulkSigner.initSession 1: slot is not found.");
				}
				if (session == null || session.GetSessionInfo().State != CKS.CKS_RO_USER_FUNCTIONS)
				{
					try
					{
						session = slot.OpenSession(SessionType.ReadOnly);
					}
					catch (Exception ex)
					{
						throw new SignerException(ErrorCode.EMPTY_SLOT, ErrorMessagesReader.GetErrorMessage(ErrorCode.EMPTY_SLOT), "Pkcs11BulkSigner.initSession 3: OpenSession: " + ex.Message);
					}
					// Token info is refreshed on every new session because doLogin reads the PIN
					// length limits from it.
					token = slot.GetTokenInfo();
					if (token.TokenFlags.LoginRequired)
					{
						try
						{
							doLogin(CKU.CKU_USER);
						}
						catch
						{
							// On a failed or cancelled login the new session is dropped, so the
							// next call opens a fresh one and logs in again.
							session.Dispose();
							session = null;
							throw;
						}
					}
				}
			}
		}

		public void SignHash(byte[] certificateData, byte[] dataToSign, out byte[] signatureValue)
		{
			try
			{
				initSession();
				CertHelper.GetRsaPublicKeyParams(certificateData, out modulus, out exponent);
				List<ObjectAttribute> list = new List<ObjectAttribute>();
				list.Add(new ObjectAttribute(CKA.CKA_KEY_TYPE, CKK.CKK_RSA));
				list.Add(new ObjectAttribute(CKA.CKA_TOKEN, value: true));
				list.Add(new ObjectAttribute(CKA.CKA_PRIVATE, value: true));
				list.Add(new ObjectAttribute(CKA.CKA_SIGN, value: true));
				list.Add(new ObjectAttribute(CKA.CKA_MODULUS, modulus));
				list.Add(new ObjectAttribute(CKA.CKA_PUBLIC_EXPONENT, exponent));
				session.FindObjectsInit(list);
				// At most one handle is requested; the attributes include the modulus and
				// exponent, so any match is a key for this certificate.
				List<ObjectHandle> foundObjects = session.FindObjects(1);
				session.FindObjectsFinal();
				if (foundObjects.Count == 0)
				{
					throw new SignerException(ErrorCode.EMPTY_SLOT, ErrorMessagesReader.GetErrorMessage(ErrorCode.EMPTY_SLOT), "Pkcs11BulkSigner.SignHash 1: FindObjects: no object");
				}
				ObjectHandle oh = foundObjects[0];
				// CKM_RSA_PKCS applies only PKCS#1 v1.5 padding, so dataToSign is signed as given
				// and the token does not hash it.
				Mechanism mechanism = new Mechanism(CKM.CKM_RSA_PKCS);
				try
				{
					session.SignInit(mechanism, oh);
					List<ObjectAttribute> attributeValue = session.GetAttributeValue(oh, new List<CKA>
					{
						CKA.CKA_ALWAYS_AUTHENTICATE
					});
					// A key that demands authentication must get the context-specific login after
					// SignInit and before Sign; if the attribute cannot be read, no extra login is
					// done.
					if (!attributeValue[0].CannotBeRead && attributeValue[0].GetValueAsBool())
					{
						doLogin(CKU.CKU_CONTEXT_SPECIFIC);
					}
					signatureValue = session.Sign(dataToSign);
					return;
				}
				catch (SignerException)
				{
					throw;
				}
				catch (Exception ex)
				{
					// Every other failure in this block is rewrapped as a plain Exception. It
					// therefore reaches the caller as UNKNOWN_ERROR, and clearVars drops the
					// session and the cached PINs.
					throw new Exception("Sign: " + ex.Message);
				}
			}
			catch (SignerException)
			{
				// SignerExceptions such as PIN_INTERRUPT or EMPTY_SLOT leave the session and
				// cached PINs in place for the next call.
				throw;
			}
			catch (Exception ex2)
			{
				clearVars();
				throw new SignerException(ErrorCode.UNKNOWN_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR), "Pkcs11BulkSigner.SignHash 10: unexpected exception: " + ex2.ToString());
			}
		}

		private void doLogin(CKU type)
		{
			bool loggedIn = false;
			do
			{
				string pin = null;
				// A cached PIN skips the prompt, so each kind of PIN is asked for at most once
				// until a wrong-PIN error or clearVars resets it.
				if ((type == CKU.CKU_USER && userPIN == null) || (type == CKU.CKU_CONTEXT_SPECIFIC && csPIN == null))
				{
					// For example, CKU_USER gives "USER" and CKU_CONTEXT_SPECIFIC gives
					// "CONTEXT_SPECIFIC"; the provider check below replaces both labels.
					string pinType = type.ToString().Replace("CKU_", "");
					if (providerName == "eID klient")
					{
						if (type == CKU.CKU_USER)
						{
							pinType = "BOK";
						}
						else if (type == CKU.CKU_CONTEXT_SPECIFIC)
						{
							pinType = "BELDEBEX PIN";
						}
					}
					if (enterPinHandler != null)
					{
						string enteredPin = enterPinHandler(providerName, pinType, Convert.ToInt32(token.MinPinLen), Convert.ToInt32(token.MaxPinLen));
						if (enteredPin != null)
						{
							if (type == CKU.CKU_USER)
							{
								userPIN = encrypt(enteredPin, "Pkcs11BulkSigner");
							}
							else if (type == CKU.CKU_CONTEXT_SPECIFIC)
							{
								csPIN = encrypt(enteredPin, "Pkcs11BulkSigner");
							}
							else
							{
								throw new NotImplementedException("unknown type: " + type.ToString());
							}
						}
						else
						{
							throw new SignerException(ErrorCode.PIN_INTERRUPT, ErrorMessagesReader.GetErrorMessage(ErrorCode.PIN_INTERRUPT), "Pkcs11BulkSigner.doLogin 1: frmUserPIN: PIN input has been interrupted.");
						}
					}
				}
				if (type == CKU.CKU_USER)
				{
					pin = decrypt(userPIN, "Pkcs11BulkSigner");
				}
				else if (type == CKU.CKU_CONTEXT_SPECIFIC)
				{
					pin = decrypt(csPIN, "Pkcs11BulkSigner");
				}
				else
				{
					throw new NotImplementedException("unknown type: " + type.ToString());
				}
				try
				{
					session.Login(type, pin);
					pin = null;
					loggedIn = true;
					// In a do-while, continue jumps to the loop condition, so this exits the loop
					// because loggedIn is now true.
					continue;
				}
				catch (Pkcs11Exception ex)
				{
					pin = null;
					if (ex.Message.Contains("CKR_PIN_INCORRECT"))
					{
						// Clearing the cached PIN makes the next pass prompt again; answering
						// anything but Yes rethrows the token's error.
						if (type == CKU.CKU_USER)
						{
							userPIN = null;
						}
						else if (type == CKU.CKU_CONTEXT_SPECIFIC)
						{
							csPIN = null;
						}
						if (MessageBox.Show("Zadaný PIN je nesprávny. Chcete opakovať zadanie?", "Nesprávny PIN", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Hand) != DialogResult.Yes)
						{
							throw ex;
						}
						continue;
					}
					// An existing login on the token counts as success, so no new PIN is needed.
					if (ex.Message.Contains("CKR_USER_ALREADY_LOGGED_IN"))
					{
						pin = null;
						loggedIn = true;
						continue;
					}
					throw ex;
				}
			}
			while (!loggedIn);
		}

		public List<byte[]> GetCertificates()
		{
			try
			{
				initSession();
				List<byte[]> list = new List<byte[]>();
				List<ObjectAttribute> findAttrs = new List<ObjectAttribute>();
				findAttrs.Add(new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_PRIVATE_KEY));
				List<ObjectHandle> privateKeys = session.FindAllObjects(findAttrs);
				// Key ids are kept as Base64 strings because List<byte[]>.Contains compares array
				// references, not contents; for example, id bytes 01 02 become "AQI=".
				List<string> keyIds = new List<string>();
				foreach (ObjectHandle item in privateKeys)
				{
					List<ulong> keyAttrs = new List<ulong>();
					keyAttrs.Add(258uL);
					List<ObjectAttribute> attributeValue = session.GetAttributeValue(item, keyAttrs);
					keyIds.Add(Convert.ToBase64String(attributeValue[0].GetValueAsByteArray()));
				}
				findAttrs = new List<ObjectAttribute>();
				findAttrs.Add(new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_CERTIFICATE));
				foreach (ObjectHandle item2 in session.FindAllObjects(findAttrs))
				{
					List<ulong> certAttrs = new List<ulong>();
					certAttrs.Add(2uL);
					certAttrs.Add(128uL);
					certAttrs.Add(3uL);
					certAttrs.Add(258uL);
					certAttrs.Add(17uL);
					List<ObjectAttribute> attributeValue2 = session.GetAttributeValue(item2, certAttrs);
					// Index 3 is the fourth requested attribute, number 258, the same attribute
					// read from each private key; a certificate is returned only when a private
					// key has the same value.
					if (keyIds.Contains(Convert.ToBase64String(attributeValue2[3].GetValueAsByteArray())))
					{
						// Index 4 is the fifth requested attribute, and its bytes are the
						// certificate data added to the result.
						list.Add(attributeValue2[4].GetValueAsByteArray());
					}
				}
				return list;
			}
			catch (SignerException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new SignerException(ErrorCode.INIT_FAILED, ErrorMessagesReader.GetErrorMessage(ErrorCode.INIT_FAILED), "Pkcs11BulkSigner.GetCertificates 10: unexpected exception: " + ex.ToString());
			}
		}

		public static Dictionary<string, string> GetSlots(string libPath)
		{
			Net.Pkcs11Interop.HighLevelAPI.Pkcs11 pkcs = null;
			try
			{
				// Uses its own library instance, released in finally, so listing slots doesn't
				// touch any signer's session.
				pkcs = new Net.Pkcs11Interop.HighLevelAPI.Pkcs11(libPath, AppType.MultiThreaded);
				List<Net.Pkcs11Interop.HighLevelAPI.Slot> slotList = pkcs.GetSlotList(SlotsType.WithTokenPresent);
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				foreach (Net.Pkcs11Interop.HighLevelAPI.Slot item in slotList)
				{
					SlotInfo slotInfo = item.GetSlotInfo();
					Net.Pkcs11Interop.HighLevelAPI.TokenInfo tokenInfo = item.GetTokenInfo();
					// Dictionary.Add throws on a repeated serial-and-label id, and that error is
					// reported as INIT_FAILED; values look like "#1: " followed by the slot
					// description.
					dictionary.Add(formatSlotId(tokenInfo), "#" + slotInfo.SlotId + ": " + slotInfo.SlotDescription);
				}
				return dictionary;
			}
			catch (SignerException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new SignerException(ErrorCode.INIT_FAILED, ErrorMessagesReader.GetErrorMessage(ErrorCode.INIT_FAILED), "Pkcs11BulkSigner.GetSlots 10: unexpected exception: " + ex.ToString());
			}
			finally
			{
				if (pkcs != null)
					pkcs.Dispose();
			}
		}

		private static string decrypt(string cipherString, string optionalEntrophyString)
		{
			// Uses the machine store, and decrypt only succeeds when given the same entropy string
			// that encrypt used.
			DataProtector dataProtector = new DataProtector(DataProtector.Store.USE_MACHINE_STORE);
			return dataProtector.Decrypt(cipherString, optionalEntrophyString);
		}

		private static string encrypt(string cipherString, string optionalEntrophyString)
		{
			DataProtector dataProtector = new DataProtector(DataProtector.Store.USE_MACHINE_STORE);
			return dataProtector.Encrypt(cipherString, optionalEntrophyString);
		}

		private void clearVars()
		{
			// Each resource is nulled in finally, so a dispose that throws still leaves the field
			// cleared and a later call won't dispose it again.
			if (pkcs11 != null)
			{
				try
				{
					pkcs11.Dispose();
				}
				catch
				{
				}
				finally
				{
					pkcs11 = null;
				}
			}
			if (session != null)
			{
				try
				{
					session.Dispose();
				}
				catch
				{
				}
				finally
				{
					session = null;
				}
			}
			// token is not reset here; initSession reloads it whenever it opens a new session.
			slot = null;
			userPIN = null;
			csPIN = null;
			modulus = null;
			exponent = null;
		}
	}
}
