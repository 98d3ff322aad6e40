/*
 * Signs caller-supplied hash bytes with an RSA private key on a PKCS#11 token and lists the
 * token's certificates, asking for PINs through a dialog when login is needed. Initialize must run
 * first: it loads the library and picks the slot. SignHash and GetCertificates then call
 * initSession to open or reuse a read-only session on that slot. PINs entered once are cached in
 * fields, so later calls log in without prompting until clearVars runs. Public instance methods
 * return 0 on success or a nonzero code with the text in ErrorMessage, while the static GetSlots
 * works without any instance state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Net.Pkcs11Interop.Common;
using Net.Pkcs11Interop.HighLevelAPI;

using Lorbenia.Beldebex.DSignerCorePkcs11.Utils;
using Lorbenia.Beldebex.DSignerCorePkcs11.Forms;

namespace Lorbenia.Beldebex.DSignerCorePkcs11
{
	public class DBulkSignerCorePkcs11 : MarshalByRefObject
	{
		#region VARS
		string userPIN;
		string csPIN;

		Pkcs11 pkcs11;
		Session session;
		Slot slot;
		TokenInfo token;

		string providerName;
		string errorMessage;
		byte[] modulus;
		byte[] exponent;
		#endregion

		#region PROPERTIES
		public string ErrorMessage
		{
			get
			{
				return errorMessage;
			}
		}
		#endregion

		#region CONSTRUCTORS
		public DBulkSignerCorePkcs11()
		{
		}

		/// <summary>
		/// The finalizer releases the library and session through clearVars if Dispose was not
		/// called.
		/// </summary>
		~DBulkSignerCorePkcs11()
		{
			this.Dispose();
		}

		public void Dispose()
		{
			this.clearVars();
		}
		#endregion

		#region PUBLIC
		/// <summary>
		/// Any earlier library, session and cached PINs are dropped first. If no present token
		/// matches slotId, slot stays null and this still returns 0; the missing slot shows up
		/// later as code 125 from initSession.
		/// </summary>
		public int Initialize(string providerName, string libPath, ulong slotId)
		{
			try
			{
				clearVars();
				this.providerName = providerName;
				pkcs11 = new Pkcs11(libPath, AppType.MultiThreaded);

				List<Slot> slots = pkcs11.GetSlotList(SlotsType.WithTokenPresent);
				foreach (Slot s in slots)
				{
					if (s.GetSlotInfo().SlotId == slotId)
					{
						this.slot = s;
						break;
					}
				}
				return 0;
			}
			catch (Exception ex)
			{
				errorMessage = "DBulkSignerCorePkcs11.Initialize 10: unexpected exception: " + ex.ToString();
				return 100;
			}
		}

		int initSession()
		{
			if (this.slot == null)
			{
				errorMessage = "DBulkSignerCorePkcs11.SignHash 1: slot is not found.";
				return 125;
			}

			// A session in CKS_RO_USER_FUNCTIONS is read-only with the user logged in, so it is
			// reused. Any other state, including a public session on a token without
			// LoginRequired, is disposed and reopened on every call.
			if (this.session != null && this.session.GetSessionInfo().State == CKS.CKS_RO_USER_FUNCTIONS)
				return 0;

			if (this.session != null)
			{
				try
				{
					this.session.Dispose();
				}
				catch
				{
				}
				finally
				{
					this.session = null;
				}
			}

			try
			{
				session = slot.OpenSession(SessionType.ReadOnly);
			}
			catch (Exception ex)
			{
				errorMessage = "DBulkSignerCorePkcs11.SignHash 3: OpenSession: " + ex.Message;
				return 107;
			}
			// token is kept because doLogin reads its PIN length limits for the dialog.
			token = slot.GetTokenInfo();
			if (token.TokenFlags.LoginRequired)
				this.doLogin(CKU.CKU_USER);
			return 0;
		}

		public int SignHash(byte[] publicKey, byte[] hashData, out byte[] signature)
		{
			try
			{
				errorMessage = "";
				int res = this.initSession();
				if (res != 0)
				{
					signature = null;
					return res;
				}

				// The private key is found by matching the modulus and exponent extracted from
				// publicKey, not by label or ID.
				NativeMethods.GetCertParams(publicKey, out modulus, out exponent);

				#region Find keys
				List<ObjectAttribute> searchTemplate = new List<ObjectAttribute>();
				searchTemplate.Add(new ObjectAttribute(CKA.CKA_KEY_TYPE, CKK.CKK_RSA));
				searchTemplate.Add(new ObjectAttribute(CKA.CKA_TOKEN, true));
				searchTemplate.Add(new ObjectAttribute(CKA.CKA_PRIVATE, true));
				searchTemplate.Add(new ObjectAttribute(CKA.CKA_SIGN, true));
				searchTemplate.Add(new ObjectAttribute(CKA.CKA_MODULUS, modulus));
				searchTemplate.Add(new ObjectAttribute(CKA.CKA_PUBLIC_EXPONENT, exponent));

				session.FindObjectsInit(searchTemplate);
				// At most one handle is fetched. FindObjectsFinal is called on both paths because
				// the session cannot run other operations while a search is active.
				List<ObjectHandle> foundObjects = session.FindObjects(1);
				if (foundObjects.Count == 0)
				{
					session.FindObjectsFinal();
					errorMessage = "DBulkSignerCorePkcs11.SignHash 5: FindObjects: no object" + System.Environment.NewLine;
					signature = null;
					return 107;
				}

				ObjectHandle privateKey = foundObjects[0];
				session.FindObjectsFinal();
				#endregion

				// CKM_RSA_PKCS only pads and signs, so hashData is signed exactly as given and any
				// DigestInfo wrapping must already be present.
				Mechanism mechanism = new Mechanism(CKM.CKM_RSA_PKCS);

				try
				{
					session.SignInit(mechanism, privateKey);
					// For keys with CKA_ALWAYS_AUTHENTICATE, a context-specific login must happen
					// after SignInit and before Sign, which is why the check sits between them.
					List<ObjectAttribute> attributes = session.GetAttributeValue(privateKey, new List<CKA>() { CKA.CKA_ALWAYS_AUTHENTICATE });
					if (!attributes[0].CannotBeRead && attributes[0].GetValueAsBool() == true)
						this.doLogin(CKU.CKU_CONTEXT_SPECIFIC);
					signature = session.Sign(hashData);
				}
				catch (Exception ex)
				{
					errorMessage = "DBulkSignerCorePkcs11.SignHash 6: Sign: " + ex.Message;
					signature = null;
					return 107;
				}
				return 0;
			}
			catch (Exception ex)
			{
				errorMessage = "DBulkSignerCorePkcs11.SignHash 11: unexpected exception: " + ex.ToString();
				signature = null;
				return 107;
			}
		}

		/// <summary>
		/// Loops until Login succeeds or the user stops. A cached PIN skips the dialog, and a wrong
		/// PIN clears the cache so the next pass prompts again. session and token must already be
		/// set by initSession.
		/// </summary>
		void doLogin(CKU type)
		{
			bool result = false;
			do
			{
				string dec = null;
				// && binds tighter than ||, so the dialog appears only when the PIN for the
				// requested type is not yet cached.
				if (type == CKU.CKU_USER && userPIN == null || type == CKU.CKU_CONTEXT_SPECIFIC && csPIN == null)
				{
					string message = type.ToString().Replace("CKU_", "");
					if (providerName == "eID klient")
					{
						if (type == CKU.CKU_USER)
							message = "BOK";
						else if (type == CKU.CKU_CONTEXT_SPECIFIC)
							message = "BELDEBEX PIN";
					}

					frmUserPIN frm = new frmUserPIN(providerName, message);
					// The dialog's length limits come from the token info read in initSession.
					frm.MinLength = Convert.ToInt32(token.MinPinLen);
					frm.MaxLength = Convert.ToInt32(token.MaxPinLen);
					if (frm.ShowDialog() == DialogResult.OK)
					{
						if (type == CKU.CKU_USER)
							userPIN = frm.PIN;
						else if (type == CKU.CKU_CONTEXT_SPECIFIC)
							csPIN = frm.PIN;
						else
							throw new NotImplementedException("unknown type: " + type.ToString());
					}
					else
						throw new Exception("DBulkSignerCorePkcs11.doLogin 1: frmUserPIN: PIN input has been interrupted.");
				}

				// The cached value is passed through decrypt before Login, so it must be in the
				// form DataProtector.Decrypt accepts with this entropy string.
				if (type == CKU.CKU_USER)
					dec = decrypt(userPIN, "DBulkSignerCorePkcs11");
				else if (type == CKU.CKU_CONTEXT_SPECIFIC)
					dec = decrypt(csPIN, "DBulkSignerCorePkcs11");
				else
					throw new NotImplementedException("unknown type: " + type.ToString());
				try
				{
					session.Login(type, dec);
					dec = null;
					result = true;
				}
				catch (Pkcs11Exception ex)
				{
					dec = null;
					if (ex.Message.Contains("CKR_PIN_INCORRECT"))
					{
						if (type == CKU.CKU_USER)
							userPIN = null;
						else if (type == CKU.CKU_CONTEXT_SPECIFIC)
							csPIN = null;
						// Any answer but Yes rethrows, which ends the loop and reaches the caller
						// as an error code.
						if (MessageBox.Show("Zadaný PIN je nesprávny. Chcete opakovať zadanie?", "Nesprávny PIN", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Error) != DialogResult.Yes)
							throw ex;
					}
					else if (ex.Message.Contains("CKR_USER_ALREADY_LOGGED_IN"))
					{
						dec = null;
						result = true;
					}
					else
						throw ex;
				}
			} while (!result);
		}

		public int GetCertificates(out List<byte[]> certificates)
		{
			try
			{
				errorMessage = "";
				int res = this.initSession();
				if (res != 0)
				{
					certificates = null;
					return res;
				}

				certificates = new List<byte[]>();

				Tools.ShowSplash();
				List<ObjectAttribute> objTemplate = new List<ObjectAttribute>();
				objTemplate.Add(new ObjectAttribute(CKA.CKA_CLASS, CKO.CKO_CERTIFICATE));

				foreach (ObjectHandle obj in session.FindAllObjects(objTemplate))
				{
					List<CKA> atrribs = new List<CKA>();
					atrribs.Add(CKA.CKA_PRIVATE);
					atrribs.Add(CKA.CKA_CERTIFICATE_TYPE);
					atrribs.Add(CKA.CKA_LABEL);
					atrribs.Add(CKA.CKA_ID);
					atrribs.Add(CKA.CKA_VALUE);
					List<ObjectAttribute> objAttributes = session.GetAttributeValue(obj, atrribs);
					// GetAttributeValue returns attributes in request order, so index 4 is
					// CKA_VALUE, the certificate's encoded bytes.
					certificates.Add(objAttributes[4].GetValueAsByteArray());
				}

				return 0;
			}
			catch (Exception ex)
			{
				errorMessage = "DBulkSignerCorePkcs11.GetCertificates 12: unexpected exception: " + ex.ToString();
				certificates = null;
				return 100;
			}
			finally
			{
				Tools.CloseSplash();
			}
		}

		/// <summary>
		/// Maps each slot id to "#id: description" for slots with a token present. Returns null on
		/// any failure, including a duplicate id in Dictionary.Add. The method uses its own library
		/// instance and disposes it in finally.
		/// </summary>
		public static Dictionary<ulong, string> GetSlots(string libPath)
		{
			Pkcs11 pkcs11 = null;
			try
			{
				Tools.ShowSplash();
				pkcs11 = new Pkcs11(libPath, AppType.MultiThreaded);
				List<Slot> slots = pkcs11.GetSlotList(SlotsType.WithTokenPresent);

				Dictionary<ulong, string> sl = new Dictionary<ulong, string>();
				foreach (Slot slot in slots)
				{
					SlotInfo info = slot.GetSlotInfo();
					sl.Add(info.SlotId, "#" + info.SlotId + ": " + info.SlotDescription);
				}

				return sl;
			}
			catch
			{
				return null;
			}
			finally
			{
				Tools.CloseSplash();
				if (pkcs11 != null)
					pkcs11.Dispose();
			}
		}
		#endregion

		#region PRIVATE
		static string decrypt(string cipherString, string optionalEntrophyString)
		{
			DataProtector dp = new DataProtector(DataProtector.Store.USE_MACHINE_STORE);
			return dp.Decrypt(cipherString, optionalEntrophyString);
		}

		/// <summary>
		/// Returns the object to its uninitialized state. Each dispose is wrapped so that a failing
		/// dispose still nulls its field. Cached PINs are cleared so the next login prompts again.
		/// </summary>
		void clearVars()
		{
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

			slot = null;
			userPIN = null;
			csPIN = null;
			errorMessage = "";
			modulus = null;
			exponent = null;
		}
		#endregion
	}
}
