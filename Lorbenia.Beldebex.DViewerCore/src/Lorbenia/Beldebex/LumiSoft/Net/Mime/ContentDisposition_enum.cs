namespace Lorbenia.Beldebex.LumiSoft.Net.Mime
{
    /// <summary>
    /// ContentDisposition enumtype, RFC 2183 2.8 Conformance (Conformance  MUST  be
    /// interpreted as defined in <see href="http://www.faqs.org/rfcs/rfc2119.html">RFC 2119</see>)
    /// </summary>
    internal enum ContentDisposition_enum
    {
        /// <summary>
        /// Disposition is Attachment.
        /// </summary>
        Attachment = 0,

        /// <summary>
        /// Disposition is Inline.
        /// </summary>
        Inline = 1,

        /// <summary>
        /// Disposition is not specified.
        /// </summary>
        NotSpecified = 30,

        /// <summary>
        /// Disposition is unknown.
        /// </summary>
        /// <remarks>Dynamic generated value, not defined in RFC 2183. If Content-Dispostion value is something what we don't recognize, this value is sent.</remarks>
        Unknown = 40
    }
}
