namespace Agilent.BELDEREX.DataModels
{
    using System;
    using System.Globalization;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Reads numbers written with an optional SI prefix letter, such as 1.5m or 2k.
    /// </summary>
    public static class UnitPrefixConverter
    {
        private const string prefixes = "fpnumkMGT";
        private static readonly int[] exponents = { -15, -12, -9, -6, -3, 3, 6, 9, 12 };
        private static readonly Regex number = new Regex(@"^[+-]?(\d+\.?\d*|\.\d+)([eE][+-]?\d+)?([" + prefixes + "]?)$");

        /// <summary>
        /// A decimal number read with the invariant culture, exponent forms included, optionally
        /// ended by one of the prefix letters f p n u m k M G T.
        /// </summary>
        /// <exception cref="FormatException">the text is not such a number</exception>
        public static double ConvertToDouble(string text)
        {
            Match match = number.Match(text);
            if (!match.Success)
            {
                throw new FormatException("'" + text + "' is not a number.");
            }
            string prefix = match.Groups[3].Value;
            double value = double.Parse(text.Substring(0, text.Length - prefix.Length), NumberStyles.Float, CultureInfo.InvariantCulture);
            if (prefix.Length == 0)
            {
                return value;
            }
            int exponent = exponents[prefixes.IndexOf(prefix[0])];
            return exponent < 0 ? value / Math.Pow(10, -exponent) : value * Math.Pow(10, exponent);
        }
    }
}
