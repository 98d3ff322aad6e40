// Stand-in for the Pkcs11Interop 4.x high-level classes ObjectAttribute, ObjectHandle and
// Mechanism (only 5.3.0 is served): the members 022 and 050 call, each wrapping the 5.3.0 object
// that 5.3.0's factories make.
using Net.Pkcs11Interop.Common;

namespace Net.Pkcs11Interop.HighLevelAPI
{
	/// <summary>
	/// Pkcs11Interop 4.x's ObjectAttribute is IDisposable; this stub has no Dispose.
	/// </summary>
	public class ObjectAttribute
	{
		internal readonly IObjectAttribute Attribute;

		internal ObjectAttribute(IObjectAttribute attribute)
		{
			Attribute = attribute;
		}

		public ObjectAttribute(CKA type, CKK value) : this(Pkcs11.Factories.ObjectAttributeFactory.Create(type, value))
		{
		}

		public ObjectAttribute(CKA type, CKO value) : this(Pkcs11.Factories.ObjectAttributeFactory.Create(type, value))
		{
		}

		public ObjectAttribute(CKA type, bool value) : this(Pkcs11.Factories.ObjectAttributeFactory.Create(type, value))
		{
		}

		public ObjectAttribute(CKA type, byte[] value) : this(Pkcs11.Factories.ObjectAttributeFactory.Create(type, value))
		{
		}

		public bool CannotBeRead => Attribute.CannotBeRead;

		public bool GetValueAsBool()
		{
			return Attribute.GetValueAsBool();
		}

		public byte[] GetValueAsByteArray()
		{
			return Attribute.GetValueAsByteArray();
		}
	}

	public class ObjectHandle
	{
		internal readonly IObjectHandle Handle;

		internal ObjectHandle(IObjectHandle handle)
		{
			Handle = handle;
		}
	}

	public class Mechanism
	{
		internal readonly IMechanism Value;

		public Mechanism(CKM type)
		{
			Value = Pkcs11.Factories.MechanismFactory.Create(type);
		}
	}
}
