using System.Drawing;

/// <summary>
/// The typeface of the program's forms (the sans-serif family of the system).
/// </summary>
internal static class FontProvider
{
    internal static FontFamily GetFontFamily()
    {
        return FontFamily.GenericSansSerif;
    }

    internal static FontFamily GetRegularFontFamily() { return GetFontFamily(); }
    internal static FontFamily GetDefaultFontFamily() { return GetFontFamily(); }
    internal static FontFamily GetFontNamePix() { return GetFontFamily(); }
    internal static FontFamily GetCoreFont() { return GetFontFamily(); }
    internal static FontFamily TypPisma() { return GetFontFamily(); }
}
