/*
 * Defines eight fixed report kinds, each pairing one of four sizes with a secondary flag and a
 * name, and maps each to a shared Descriptor. ResolveDescriptor chooses the Descriptor by the flag
 * first and then by size, and GetNumericCode converts that Descriptor's jhr() result to an int.
 * Each Descriptor sits in its own nested holder class.
 */
using System;

internal sealed class ReportKind
{
    readonly int size;
    readonly bool isSecondary;
    readonly string name;

    /// <summary>
    /// The constructor is private, so only the eight instances below can exist. The useUnicode
    /// argument is stored as isSecondary.
    /// </summary>
    ReportKind(int size, bool useUnicode, string name)
    {
        this.size = size;
        isSecondary = useUnicode;
        this.name = name;
    }

    /// <summary>
    /// Each size appears twice, once with the flag false and once with it true. The names differ
    /// only by a trailing U.
    /// </summary>
    public static readonly ReportKind Alpha = new ReportKind(434, false, "TextVariant");
    public static readonly ReportKind Beta = new ReportKind(503, false, "AccommodationVariant");
    public static readonly ReportKind Gamma = new ReportKind(610, false, "DiscoverVariant");
    public static readonly ReportKind Delta = new ReportKind(751, false, "RightSideVariant");
    public static readonly ReportKind AlphaSecondary = new ReportKind(434, true, "TextVariantU");
    public static readonly ReportKind BetaSecondary = new ReportKind(503, true, "AccommodationVariantU");
    public static readonly ReportKind GammaSecondary = new ReportKind(610, true, "DiscoverVariantU");
    public static readonly ReportKind DeltaSecondary = new ReportKind(751, true, "RightSideVariantU");

    /// <summary>
    /// Each call for a given kind returns the same static Descriptor instance rather than a new
    /// one. For example, AlphaSecondary (434, true) takes the first switch and returns
    /// AlphaSecondaryHolder's Descriptor.
    /// </summary>
    internal Descriptor ResolveDescriptor()
    {
        if (isSecondary)
            switch (size)
            {
                case 434:
                    return AlphaSecondaryHolder.AlphaSecondaryDescriptor;
                case 503:
                    return BetaSecondaryHolder.BetaSecondaryDescriptor;
                case 610:
                    return GammaSecondaryHolder.GammaSecondaryDescriptor;
                case 751:
                    return DeltaSecondaryHolder.DeltaSecondaryDescriptor;
                default:
                    // None of the eight shown instances can reach this case. A new instance with
                    // an unlisted size would throw here.
                    throw new InvalidOperationException();
            }

        switch (size)
        {
            case 434:
                return AlphaHolder.AlphaDescriptor;
            case 503:
                return BetaHolder.BetaDescriptor;
            case 610:
                return GammaHolder.GammaDescriptor;
            case 751:
                return DeltaHolder.DeltaDescriptor;
            default:
                throw new InvalidOperationException();
        }
    }

    public string Name
    {
        get { return name; }
    }

    /// <summary>
    /// Resolves the Descriptor on every call; nothing is cached in this class.
    /// </summary>
    public int GetNumericCode()
    {
        return (int)ResolveDescriptor().jhr();
    }

    /// <summary>
    /// Because each field is in its own nested class, a Descriptor is built during that holder's
    /// type initialization and not as part of ReportKind's.
    /// </summary>
    private sealed class AlphaSecondaryHolder
    {
        internal static readonly Descriptor AlphaSecondaryDescriptor = new Descriptor(434, true, null);
    }

    private sealed class AlphaHolder
    {
        internal static readonly Descriptor AlphaDescriptor = new Descriptor(434, false, null);
    }

    private sealed class BetaSecondaryHolder
    {
        internal static readonly Descriptor BetaSecondaryDescriptor = new Descriptor(503, true, null);
    }

    private sealed class GammaSecondaryHolder
    {
        internal static readonly Descriptor GammaSecondaryDescriptor = new Descriptor(610, true, null);
    }

    private sealed class BetaHolder
    {
        internal static readonly Descriptor BetaDescriptor = new Descriptor(503, false, null);
    }

    private sealed class GammaHolder
    {
        internal static readonly Descriptor GammaDescriptor = new Descriptor(610, false, null);
    }

    private sealed class DeltaSecondaryHolder
    {
        internal static readonly Descriptor DeltaSecondaryDescriptor = new Descriptor(751, true, null);
    }

    private sealed class DeltaHolder
    {
        internal static readonly Descriptor DeltaDescriptor = new Descriptor(751, false, null);
    }
}
