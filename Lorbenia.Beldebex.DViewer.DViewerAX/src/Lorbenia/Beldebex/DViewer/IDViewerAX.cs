/*
 * Exposes the viewer to script callers through IDispatch. Fixed DispIds let the two Show overloads
 * be told apart, since late-bound callers cannot pick between them by signature.
 */
using System;
using System.Runtime.InteropServices;

namespace Lorbenia.Beldebex.DViewer
{

    [Guid("DA14ADB8-9A1D-4D7F-86C3-16FAA8848E38"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComVisible(true)]
    public interface IDViewerAX
    {
        [DispId(1)]
        void Show(string data, bool showCertificate, bool expandTree);

        [DispId(2)]
        void Show(string data);

        [DispId(3)]
        string GetVersion();

        [DispId(4)]
        string SetLanguage(string langCode);
    }
}
