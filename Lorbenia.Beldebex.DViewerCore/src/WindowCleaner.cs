using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

internal sealed class WindowCleaner
{
	public delegate void CleanupAction();

	public WindowCleaner()
	{
	}

	public static void RunCleanupLoop()
	{
		// Always runs all 20 passes, 100 ms apart, over about two seconds. A dialog that is
		// already handled is processed again on each later pass.
		for (int i = 0; i < 20; i++)
		{
			Thread.Sleep(100);
			CleanupWindow();
		}
	}

	private static void CleanupWindow()
	{
		List<string> labels = new List<string>(30);
		IntPtr dialogHandle = new IntPtr(0);
		IntPtr childHandle = new IntPtr(0);
		// Labels are assigned by position among matching children, and unset positions stay empty.
		// The list has 30 slots, so a 31st matching child would index past it and throw.
		for (int i = 0; i < 30; i++)
		{
			labels.Add(string.Empty);
		}
		labels[0] = "000000FF";
		labels[1] = "000000FE";
		labels[2] = "000000FD";
		labels[3] = "000000FC";
		labels[4] = "000000FB";
		labels[5] = "000000FA";
		labels[6] = "000000F9";
		labels[7] = "000000F8";
		labels[8] = "000000F7";
		labels[9] = "000000F6";
		labels[10] = "000000F5";
		labels[11] = "000000F4";
		labels[12] = "000000F3";
		labels[17] = "000000ED";
		labels[18] = "000000EC";
		labels[19] = "000000EB";
		string windowClass = "000000E5";
		string childClass = "000000E4";
		dialogHandle = NativeWindows.qha(null, windowClass);
		// No dialog of this class means nothing to do on this pass.
		if (dialogHandle.Equals(IntPtr.Zero))
		{
			return;
		}
		childHandle = NativeWindows.qha(dialogHandle, childHandle, childClass, string.Empty);
		if (!childHandle.Equals(IntPtr.Zero))
		{
			int index = 0;
			foreach (IntPtr handle in GetChildWindows(dialogHandle))
			{
				string className = NativeWindows.aadw(handle);
				if (className == windowClass)
				{
					NativeWindows.qha(handle, labels[index]);
					index++;
				}
			}
			NativeWindows.qha(dialogHandle, "00000E1F");
			NativeWindows.qha(childHandle, 256u, 40u, 0u);
			NativeWindows.qha(childHandle, 257u, 40u, 0u);
			NativeWindows.qha(dialogHandle, IntPtr.Zero, true);
		}
	}

	private static List<IntPtr> GetChildWindows(IntPtr parent)
	{
		List<IntPtr> list = new List<IntPtr>();
		// Pins the list so the native enumeration callback can reach it through an IntPtr. It is
		// freed in finally, so an exception during enumeration still releases it.
		GCHandle gCHandle = GCHandle.Alloc(list);
		try
		{
			// This local keeps the delegate alive for the whole native call.
			NativeWindows.WindowEnumProc callback = AddWindowHandle;
			NativeWindows.qha(parent, callback, GCHandle.ToIntPtr(gCHandle));
		}
		finally
		{
			if (gCHandle.IsAllocated)
			{
				gCHandle.Free();
			}
		}
		return list;
	}

	private static bool AddWindowHandle(IntPtr handle, IntPtr state)
	{
		if (!(GCHandle.FromIntPtr(state).Target is List<IntPtr> list))
		{
			throw new InvalidCastException("GCHandle Target could not be cast as List<IntPtr>");
		}
		list.Add(handle);
		// Returning true continues the enumeration over every child.
		return true;
	}
}
