namespace ZENMETO
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interfaces: each carries its default interface's Guid, and CoClass lets
    /// new XML602Document() create XML602DocumentClass.
    /// </summary>
    [ComImport, Guid("7AEAE123-6741-43DD-8E2F-72C90C69D793"), CoClass(typeof(XML602DocumentClass))]
    public interface XML602Document : _XML602Document, XML602DocumentEvents_Event
    {
    }

    [ComImport, Guid("7AEAE121-6741-43DD-8E2F-72C90C69D793"), CoClass(typeof(XML602ApplicationClass))]
    public interface XML602Application : _XML602Application, XML602ApplicationEvents_Event
    {
    }

    [ComImport, Guid("7AEAE126-6741-43DD-8E2F-72C90C69D793"), CoClass(typeof(XML602ModeClass))]
    public interface XML602Mode : _XML602Mode
    {
    }

    /// <summary>
    /// Managed-only event interfaces, tied to their source interface and event provider. The
    /// coclasses declare no events, so these declare none either.
    /// </summary>
    [ComEventInterface(typeof(XML602DocumentEvents), typeof(XML602DocumentEvents_EventProvider)), ComVisible(false), TypeLibType(16)]
    public interface XML602DocumentEvents_Event
    {
    }

    [ComEventInterface(typeof(XML602ApplicationEvents), typeof(XML602ApplicationEvents_EventProvider)), ComVisible(false), TypeLibType(16)]
    public interface XML602ApplicationEvents_Event
    {
    }

    /// <summary>
    /// Base of XML602FormList and XML602FormBinField, which repeat these members (DispIds 1 to 14).
    /// The Guid is not in the sources: it is taken from the gap in the neighbours' numbering (35
    /// FormList, 36 Enumeration, 39 FormSubmit, 40 FormBinField), as is XML602FormBind's.
    /// </summary>
    [Guid("7AD930A2-54C2-4F5D-B4CC-4D49A36C4937")]
    [ComImport()]
    [TypeLibType(4304)]
    public interface XML602FormElement
    {
        [DispId(1)]
        int Type { [DispId(1)] get; }

        [DispId(2)]
        string value { [DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(2)] [param: In(), MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(3)]
        string Name { [DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(3)] [param: In(), MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(4)]
        string ToolTip { [DispId(4)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(4)] [param: In(), MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(5)]
        string Format { [DispId(5)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(5)] [param: In(), MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(6)]
        string Priority { [DispId(6)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(6)] [param: In(), MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(7)]
        string GroupName { [DispId(7)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(7)] [param: In(), MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(8)]
        XML602FormElement Next { [DispId(8)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(9)]
        XML602FormElement Prev { [DispId(9)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(10)]
        XML602FormElement Parent { [DispId(10)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(11)]
        XML602FormElement FirstChild { [DispId(11)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [IndexerName("ChildByName")]
        [DispId(12)]
        XML602FormElement this[[In()] [MarshalAs(UnmanagedType.BStr)] string __MIDL__XML602FormElement0000] { [DispId(12)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(13)]
        string FormXPathPos { [DispId(13)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(14)]
        string DisplayValue { [DispId(14)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(14)] [param: In(), MarshalAs(UnmanagedType.BStr)] set; }
    }

    /// <summary>
    /// Returned by _XML602Document.GetBindItemByName; the sources name none of its members.
    /// </summary>
    [Guid("7AD930A2-54C2-4F5D-B4CC-4D49A36C4938")]
    [ComImport()]
    [TypeLibType(4304)]
    public interface XML602FormBind
    {
    }
}
