using System;
using System.Runtime.InteropServices;

/// <summary>
/// The shell's declarations that the folder dialog uses: the Common Item Dialog coclass, its option flags (FOS_*) and
/// the item name forms (SIGDN_*).
/// </summary>
internal sealed partial class FileDialog
{
    [ComImport]
    [Guid("DC1C5A9C-E88A-4dde-A5A1-60F82A20AEF7")]
    private class FileOpenDialogClass
    {
    }

    [Flags]
    private enum FileDialogOptions : uint
    {
        PickFolders = 0x20,
        ForceFileSystem = 0x40,
        AllowMultiSelect = 0x200
    }

    private enum ShellItemNameForm : uint
    {
        DesktopAbsoluteParsing = 0x80028000,
        DesktopAbsoluteEditing = 0x8004c000
    }
}
