// Stand-in for the Pkcs11Interop 4.x high-level class Session (only 5.3.0 is served): the members
// 022 and 050 call, handing on to 5.3.0's ISession.
// The callers start a signature with SignInit, may then log in with CKU_CONTEXT_SPECIFIC (a key
// with CKA_ALWAYS_AUTHENTICATE) and finish with Sign(data). 5.3.0 has no separate SignInit; its
// Sign(mechanism, key, pin, data) runs C_SignInit, the context-specific C_Login and C_Sign in that
// order. So SignInit keeps the mechanism and key, such a login keeps the PIN, and Sign hands all
// three on; a wrong context-specific PIN is therefore reported by Sign.
using System;
using System.Collections.Generic;
using Net.Pkcs11Interop.Common;

namespace Net.Pkcs11Interop.HighLevelAPI
{
	public class Session : IDisposable
	{
		private readonly ISession session;

		private IMechanism signMechanism;

		private IObjectHandle signKey;

		private string contextSpecificPin;

		internal Session(ISession session)
		{
			this.session = session;
		}

		public ISessionInfo GetSessionInfo()
		{
			return session.GetSessionInfo();
		}

		public void Login(CKU userType, string pin)
		{
			if (userType == CKU.CKU_CONTEXT_SPECIFIC && signMechanism != null)
				contextSpecificPin = pin;
			else
				session.Login(userType, pin);
		}

		public void FindObjectsInit(List<ObjectAttribute> attributes)
		{
			session.FindObjectsInit(attributes.ConvertAll(a => a.Attribute));
		}

		public List<ObjectHandle> FindObjects(int objectCount)
		{
			return session.FindObjects(objectCount).ConvertAll(h => new ObjectHandle(h));
		}

		public void FindObjectsFinal()
		{
			session.FindObjectsFinal();
		}

		public List<ObjectHandle> FindAllObjects(List<ObjectAttribute> attributes)
		{
			return session.FindAllObjects(attributes.ConvertAll(a => a.Attribute)).ConvertAll(h => new ObjectHandle(h));
		}

		public List<ObjectAttribute> GetAttributeValue(ObjectHandle objectHandle, List<CKA> attributes)
		{
			return session.GetAttributeValue(objectHandle.Handle, attributes).ConvertAll(a => new ObjectAttribute(a));
		}

		public List<ObjectAttribute> GetAttributeValue(ObjectHandle objectHandle, List<ulong> attributes)
		{
			return session.GetAttributeValue(objectHandle.Handle, attributes).ConvertAll(a => new ObjectAttribute(a));
		}

		public void SignInit(Mechanism mechanism, ObjectHandle keyHandle)
		{
			signMechanism = mechanism.Value;
			signKey = keyHandle.Handle;
			contextSpecificPin = null;
		}

		public byte[] Sign(byte[] data)
		{
			if (signMechanism == null)
				throw new Pkcs11Exception("C_Sign", CKR.CKR_OPERATION_NOT_INITIALIZED);
			try
			{
				if (contextSpecificPin == null)
					return session.Sign(signMechanism, signKey, data);
				return session.Sign(signMechanism, signKey, contextSpecificPin, data);
			}
			finally
			{
				signMechanism = null;
				signKey = null;
				contextSpecificPin = null;
			}
		}

		public void Dispose()
		{
			session.Dispose();
		}
	}
}
