// Stand-in for pdftron.PDF.Date of the pdftron PDF SDK (not served): a PDF date string
// "D:YYYYMMDDHHmmSSOHH'mm'" (ISO 32000-1, 7.9.4) split into its fields.
using System;
using System.Globalization;
using pdftron.SDF;

namespace pdftron.PDF
{
    public class Date
    {
        public ushort year;
        public byte month;
        public byte day;
        public byte hour;
        public byte minute;
        public byte second;
        /// <summary>'+', '-' or 'Z' (0 when the string has no offset).</summary>
        public byte UT;
        public byte UT_hour;
        public byte UT_minutes;

        public Date() { }

        public Date(ushort year, byte month, byte day, byte hour, byte minute, byte second)
        {
            this.year = year;
            this.month = month;
            this.day = day;
            this.hour = hour;
            this.minute = minute;
            this.second = second;
        }

        /// <summary>Reads a date from a string object.</summary>
        public Date(Obj d)
        {
            parse(d == null ? null : d.GetAsPDFText());
        }

        public bool IsValid()
        {
            return year != 0;
        }

        private void parse(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return;
            }
            if (s.StartsWith("D:", StringComparison.Ordinal))
            {
                s = s.Substring(2);
            }
            year = (ushort)part(s, 0, 4, 0);
            month = (byte)part(s, 4, 2, 1);
            day = (byte)part(s, 6, 2, 1);
            hour = (byte)part(s, 8, 2, 0);
            minute = (byte)part(s, 10, 2, 0);
            second = (byte)part(s, 12, 2, 0);
            if (s.Length > 14)
            {
                UT = (byte)s[14];
                UT_hour = (byte)part(s, 15, 2, 0);
                UT_minutes = (byte)part(s, 18, 2, 0);
            }
        }

        private static int part(string s, int start, int length, int missing)
        {
            int v;
            if (s.Length >= start + length && int.TryParse(s.Substring(start, length), NumberStyles.None, CultureInfo.InvariantCulture, out v))
            {
                return v;
            }
            return missing;
        }
    }
}
