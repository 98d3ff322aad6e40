/*
 * Shows the Windows shell's common item dialog set up to pick folders, and collects the names of
 * the chosen items. A caller first sets the starting folder, title, OK label, file name and flags
 * through the setters. It then calls ShowDialog or ShowDialogForHandle and reads the results
 * through the getter lists afterwards. A failing HRESULT throws only when isDocument is true;
 * otherwise the call quietly returns null. The private COM interfaces list their methods in slot
 * order so the runtime can call them by position, and slots the code never uses are declared
 * without parameters only to hold their place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using System.Windows.Interop;

internal sealed partial class FileDialog
{                
    // ==========================================================
    // Konštruktor
    // ==========================================================

    public FileDialog()
    {
    }

    /// <summary>
    /// Turns a path string into a shell item that can be passed to SetFolder; it returns an HRESULT
    /// that is zero on success.
    /// </summary>
    [DllImport("shell32")]
    private static extern int SHCreateItemFromParsingName(
        [MarshalAs(UnmanagedType.LPWStr)] string path,
        IBindCtx bindContext,
        [MarshalAs(UnmanagedType.LPStruct)] Guid riid,
        out IShellItem shellItem
    );

    /// <summary>
    /// Gives the desktop window's handle, the last fallback owner when no other window handle is
    /// found.
    /// </summary>
    [DllImport("user32")]
    private static extern IntPtr GetDesktopWindow();

    private string parsingName;
    private bool hideReadOnly;
    private bool allowMultiSelect;
    private string title;
    private string okLabel;
    private string fileName;

    /// <summary>
    /// Filled by ShowDialogForHandle with the DesktopAbsoluteParsing name of each chosen item,
    /// always in step with selectedFilesLabels, so index i in both lists refers to the same item.
    /// </summary>
    private readonly List<string> selectedFilesPathNames = new List<string>();
    /// <summary>
    /// Holds the DesktopAbsoluteEditing name of each chosen item, at the same index as in
    /// selectedFilesPathNames.
    /// </summary>
    private readonly List<string> selectedFilesLabels = new List<string>();

    /// <summary>
    /// Returns the list built from the parsing-form names; it is the field itself, so later dialog
    /// calls show up in it.
    /// </summary>
    public IReadOnlyList<string> GetDisplayNames()
    {
        return selectedFilesPathNames;
    }
    /// <summary>
    /// Returns the list built from the editing-form names.
    /// </summary>
    public IReadOnlyList<string> GetFilePaths()
    {
        return selectedFilesLabels;
    }

    /// <summary>
    /// Returns null when nothing has been selected.
    /// </summary>
    public string FirstDisplayName()
    {
        return GetDisplayNames().FirstOrDefault();
    }

    public string FirstFilePath()
    {
        return GetFilePaths().FirstOrDefault();
    }



    public string GetParsingName()
    {
        return parsingName;
    }

    public void SetParsingName(string value)
    {
        parsingName = value;
    }

    public bool GetHideReadOnly()
    {
        return hideReadOnly;
    }

    public void SetHideReadOnly(bool value)
    {
        hideReadOnly = value;
    }

    public bool GetAllowMultiSelect()
    {
        return allowMultiSelect;
    }

    public void SetAllowMultiSelect(bool value)
    {
        allowMultiSelect = value;
    }

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string value)
    {
        title = value;
    }

    public string GetOkLabel()
    {
        return okLabel;
    }

    public void SetOkLabel(string value)
    {
        okLabel = value;
    }

    public string GetFileName()
    {
        return fileName;
    }

    public void SetFileName(string value)
    {
        fileName = value;
    }

    /// <summary>
    /// ORs one flag bit onto the options for each boolean setting that is on; with both set, an
    /// input of 0 gives 0x240.
    /// </summary>
    protected int ApplyOptions(int options)
    {
        if (GetHideReadOnly())
            options |= 0x40; // FOS_FORCEFILESYSTEM

        if (GetAllowMultiSelect())
            options |= 0x200; // FOS_ALLOWMULTISELECT

        return options;
    }

    /// <summary>
    /// Picks an owner: the given window, else the application's main window, else IntPtr.Zero,
    /// which ShowDialogForHandle then replaces with a fallback.
    /// </summary>
    public bool? ShowDialog(Window window, bool isDocument)
    {
        var parentWindow = window ?? Application.Current?.MainWindow;
        var owner = parentWindow != null ? new WindowInteropHelper(parentWindow).Handle : IntPtr.Zero;

        return ShowDialogForHandle(owner, isDocument);
    }

    /// <summary>
    /// Returns true once the user confirms, and null on cancel or, when isDocument is false, on any
    /// failure; with isDocument true a failing HRESULT throws instead, and the method never returns
    /// false.
    /// </summary>
    public bool? ShowDialogForHandle(IntPtr owner, bool isDocument)
    {
        var dialog = (IFileDialog)new FileOpenDialogClass();

        // The starting folder is applied only when a parsing name was set; if that lookup fails,
        // the method stops before the dialog appears.
        if (!string.IsNullOrEmpty(GetParsingName()))
        {
            IShellItem item = null;

            var hr = SHCreateItemFromParsingName(
                GetParsingName(),
                null,
                typeof(IShellItem).GUID,
                out item);

            if (CheckHr(hr, isDocument) != 0)
                return null;

            dialog.SetFolder(item);
        }

        // PickFolders is always the base option; ApplyOptions can only add bits on top of it.
        var options = FileDialogOptions.PickFolders;
        options = (FileDialogOptions)ApplyOptions((int)options);

        dialog.SetOptions(options);

        // A null setting leaves the dialog's own default in place.
        if (GetTitle() != null)
            dialog.SetTitle(GetTitle());

        if (GetOkLabel() != null)
            dialog.SetOkButtonLabel(GetOkLabel());

        if (GetFileName() != null)
            dialog.SetFileName(GetFileName());


        // With no owner, the process's main window is tried first and then the desktop window.
        if (owner == IntPtr.Zero)
        {
            // process service / console
            owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            if (owner == IntPtr.Zero)
                owner = GetDesktopWindow();
        }

        var result = dialog.Show(owner);
        // Cancel is checked before CheckHr so that closing the dialog returns null without
        // throwing, even when isDocument is true.
        if (result == unchecked((int)0x800704C7))     // ERROR_CANCELLED
            return null;

        if (CheckHr(result, isDocument) != 0)
            return null;

        if (CheckHr(dialog.GetResults(out var items), isDocument) != 0)
            return null;

        items.GetCount(out var itemCount);

        for (var i = 0; i < itemCount; i++)
        {
            items.GetItemAt(i, out var multiItem);
            // When isDocument is false, a failed name lookup is ignored and leaves that name null;
            // the item is still recorded if the other form succeeded, so either list can hold null
            // entries.
            CheckHr(multiItem.GetDisplayName(ShellItemNameForm.DesktopAbsoluteParsing, out var multiFile), isDocument);
            CheckHr(multiItem.GetDisplayName(ShellItemNameForm.DesktopAbsoluteEditing, out var multiFileLabel), isDocument);
            if (multiFile != null || multiFileLabel != null)
            {
                selectedFilesPathNames.Add(multiFile);
                selectedFilesLabels.Add(multiFileLabel);
            }
        }

        return true;
    }

    /// <summary>
    /// Throws the exception matching a failing HRESULT only when isDocument is true, and otherwise
    /// hands the code back; callers treat any non-zero value as failure.
    /// </summary>
    private static int CheckHr(int hr, bool isDocument)
    {
        if (hr!=0 && isDocument)
            Marshal.ThrowExceptionForHR(hr);

        return hr;
    }

    /// <summary>
    /// PreserveSig makes each method return its raw HRESULT instead of throwing, which CheckHr then
    /// handles.
    /// </summary>
    [ComImport]
    [Guid("d57c7288-d4ad-4768-be02-9d969532d960")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    private interface IFileDialog
    {
        [PreserveSig]
        int Show(IntPtr parent); // IModalWindow

        [PreserveSig]
        int ClearFileTypes();  // not fully defined

        [PreserveSig]
        int SetFileTypeIndex(int iFileType);

        [PreserveSig]
        int GetFileTypeIndex(out int piFileType);

        [PreserveSig]
        int Advise(); // not fully defined

        [PreserveSig]
        int Unadvise();

        [PreserveSig]
        int SetOptions(FileDialogOptions fos);

        [PreserveSig]
        int GetOptions(out FileDialogOptions pfos);

        [PreserveSig]
        int SetDefaultFolder(IShellItem psi);

        [PreserveSig]
        int SetFolder(IShellItem psi);

        [PreserveSig]
        int GetFolder(out IShellItem ppsi);

        [PreserveSig]
        int GetCurrentSelection(out IShellItem ppsi);

        [PreserveSig]
        int SetFileName([MarshalAs(UnmanagedType.LPWStr)] string pszName);

        [PreserveSig]
        int GetFileName([MarshalAs(UnmanagedType.LPWStr)] out string pszName);

        [PreserveSig]
        int SetTitle([MarshalAs(UnmanagedType.LPWStr)] string pszTitle);

        [PreserveSig]
        int SetOkButtonLabel([MarshalAs(UnmanagedType.LPWStr)] string pszText);

        [PreserveSig]
        int SetFileNameLabel([MarshalAs(UnmanagedType.LPWStr)] string pszText);

        [PreserveSig]
        int GetResult(out IShellItem ppsi);

        [PreserveSig]
        int AddPlace(IShellItem psi, int fdap);

        [PreserveSig]
        int SetDefaultExtension([MarshalAs(UnmanagedType.LPWStr)] string pszDefaultExtension);

        [PreserveSig]
        int Close(int hr);

        [PreserveSig]
        int SetClientGuid();

        [PreserveSig]
        int ClearClientData();

        [PreserveSig]
        int SetFilter([MarshalAs(UnmanagedType.IUnknown)] object pFilter);

        [PreserveSig]
        int GetResults(out IShellItemArray ppenum);

        [PreserveSig]
        int GetSelectedItems([MarshalAs(UnmanagedType.IUnknown)] out object ppsai);
    }


    /// <summary>
    /// Only GetCount and GetItemAt are called; the other members only keep their slot positions.
    /// </summary>
    [ComImport]
    [Guid("b63ea76d-1f85-456f-a19c-48159efa858b")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    private interface IShellItemArray
    {
        // Not supported: IBindCtx
        [PreserveSig]
        int BindToHandler();

        [PreserveSig]
        int GetPropertyStore();

        [PreserveSig]
        int GetPropertyDescriptionList();

        [PreserveSig]
        int GetAttributes();

        [PreserveSig]
        int GetCount(out int pdwNumItems);

        [PreserveSig]
        int GetItemAt(int dwIndex, out IShellItem ppsi);

        // Not supported: IEnumShellItems (will use GetCount and GetItemAt instead)
        [PreserveSig]
        int EnumItems();
    }


    /// <summary>
    /// Only GetDisplayName is called; the other members only keep their slot positions.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("43826D1E-E718-42EE-BC55-A1E261C37BFE")]
    private interface IShellItem
    {
        [PreserveSig]
        int BindToHandler();

        [PreserveSig]
        int GetParent();

        [PreserveSig]
        int GetDisplayName(
            ShellItemNameForm sigdnName,
            [MarshalAs(UnmanagedType.LPWStr)] out string ppszName
        );

        [PreserveSig]
        int GetAttributes();

        [PreserveSig]
        int Compare();
    }
}
