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

		// A PKCS#11 module is initialised and finalised once for the whole process, so the instances
		// of one library path share one 5.3.0 library and only the last one disposed finalises it;
		// a holder that is never disposed (as GetSlots leaves its own) keeps it open.
		private static readonly Dictionary<string, IPkcs11Library> libraries = new Dictionary<string, IPkcs11Library>();
		private static readonly Dictionary<string, int> holders = new Dictionary<string, int>();

		private readonly string libraryPath;
		private IPkcs11Library library;

		public Pkcs11(string libraryPath, AppType appType)
		{
			lock (libraries)
			{
				if (!libraries.TryGetValue(libraryPath, out library))
					libraries[libraryPath] = library = Factories.Pkcs11LibraryFactory.LoadPkcs11Library(Factories, libraryPath, appType);
				holders[libraryPath] = (holders.TryGetValue(libraryPath, out int count) ? count : 0) + 1;
			}
			this.libraryPath = libraryPath;
		}

		public List<Slot> GetSlotList(SlotsType slotsType)
		{
			return library.GetSlotList(slotsType).ConvertAll(s => new Slot(s));
		}

		public void Dispose()
		{
			lock (libraries)
			{
				if (library == null)
					return;
				library = null;
				if (--holders[libraryPath] == 0)
				{
					libraries[libraryPath].Dispose();
					libraries.Remove(libraryPath);
				}
			}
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
