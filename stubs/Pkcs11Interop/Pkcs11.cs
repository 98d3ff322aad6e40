// Stand-in for the Pkcs11Interop 4.x high-level classes Pkcs11, Slot, SlotInfo and TokenInfo
// (only 5.3.0 is served). Only the members 022 and 050 call; each hands on to 5.3.0's
// IPkcs11Library and ISlot. The Common types (AppType, CKA, CKU, Pkcs11Exception, ...) kept their
// 4.x names and namespace in 5.3.0 and are used from it directly.
using System;
using System.Collections.Generic;
using Net.Pkcs11Interop.Common;

namespace Net.Pkcs11Interop.HighLevelAPI
{
	public class Pkcs11 : IDisposable
	{
		internal static readonly Pkcs11InteropFactories Factories = new Pkcs11InteropFactories();

		private readonly IPkcs11Library library;

		public Pkcs11(string libraryPath, AppType appType)
		{
			library = Factories.Pkcs11LibraryFactory.LoadPkcs11Library(Factories, libraryPath, appType);
		}

		public List<Slot> GetSlotList(SlotsType slotsType)
		{
			return library.GetSlotList(slotsType).ConvertAll(s => new Slot(s));
		}

		public void Dispose()
		{
			library.Dispose();
		}
	}

	public class Slot
	{
		private readonly ISlot slot;

		internal Slot(ISlot slot)
		{
			this.slot = slot;
		}

		public SlotInfo GetSlotInfo()
		{
			return new SlotInfo(slot.GetSlotInfo());
		}

		public TokenInfo GetTokenInfo()
		{
			return new TokenInfo(slot.GetTokenInfo());
		}

		public Session OpenSession(SessionType sessionType)
		{
			return new Session(slot.OpenSession(sessionType));
		}
	}

	public class SlotInfo
	{
		private readonly ISlotInfo info;

		internal SlotInfo(ISlotInfo info)
		{
			this.info = info;
		}

		public ulong SlotId => info.SlotId;

		public string SlotDescription => info.SlotDescription;
	}

	public class TokenInfo
	{
		private readonly ITokenInfo info;

		internal TokenInfo(ITokenInfo info)
		{
			this.info = info;
		}

		public string Label => info.Label;

		public string SerialNumber => info.SerialNumber;

		public ITokenFlags TokenFlags => info.TokenFlags;

		public ulong MinPinLen => info.MinPinLen;

		public ulong MaxPinLen => info.MaxPinLen;
	}
}
