using System.Drawing;

/// <summary>
/// The program's images and form titles. The images are not part of the sources: each one is a blank
/// placeholder of the size of an icon.
/// </summary>
internal static class LocalizedResources
{
    private static Bitmap Blank()
    {
        return new Bitmap(16, 16);
    }

    internal static Bitmap GetBitmap11() { return Blank(); }
    internal static Bitmap GetBitmap12() { return Blank(); }
    internal static Bitmap GetBitmap16() { return Blank(); }
    internal static Bitmap GetBitmap22() { return Blank(); }
    internal static Bitmap GetBitmap23() { return Blank(); }
    internal static Bitmap GetBitmap24() { return Blank(); }
    internal static Bitmap GetBitmap25() { return Blank(); }
    internal static Bitmap GetBitmap28() { return Blank(); }
    internal static Bitmap GetBitmap36() { return Blank(); }
    internal static Bitmap GetBitmap47() { return Blank(); }
    internal static Bitmap GetBitmap55() { return Blank(); }
    internal static Bitmap GetBitmap60() { return Blank(); }
    internal static Bitmap GetBitmap68() { return Blank(); }
    internal static Bitmap GetBitmap69() { return Blank(); }
    internal static Bitmap GetBitmap80() { return Blank(); }
    internal static Bitmap GetBitmap81() { return Blank(); }
    internal static Bitmap GetBitmap82() { return Blank(); }
    internal static Bitmap GetBitmap83() { return Blank(); }
    internal static Bitmap GetBitmap88() { return Blank(); }
    internal static Bitmap GetBitmap89() { return Blank(); }

    /// <summary>Title of a failed save.</summary>
    internal static string GetText02() { return "Nastavenia sa nepodarilo uložiť"; }
    /// <summary>Title of the time-stamp server settings.</summary>
    internal static string GetText03() { return "Nastavenia časovej pečiatky"; }
    /// <summary>Title of the program settings.</summary>
    internal static string GetText04() { return "Nastavenia"; }
    /// <summary>Title of the form card list.</summary>
    internal static string GetText06() { return "Formuláre"; }
    /// <summary>Title of the form card import.</summary>
    internal static string GetText08() { return "Karta formulára"; }
    /// <summary>Title of the PAdES signature parameters.</summary>
    internal static string GetText10() { return "Parametre podpisu PAdES"; }
    /// <summary>Title of a successful save.</summary>
    internal static string GetText15() { return "Nastavenia boli uložené"; }
    /// <summary>Title of the visible-signature layout.</summary>
    internal static string GetText16() { return "Vizualizácia podpisu"; }
}
