/// <summary>
/// Country flags written inline after a club name, as a TextMesh Pro sprite tag named after the
/// lower-case two-letter country code (the same names FlagConfig's flag sprites carry).
/// </summary>
public static class InlineFlags
{
    /// <summary>
    /// "GB" gives &lt;sprite name="gb"&gt;; a missing code gives an empty string, so the name
    /// shows without a flag.
    /// </summary>
    public static string getFlag(string countryCode)
    {
        if (string.IsNullOrEmpty(countryCode))
        {
            return string.Empty;
        }
        return "<sprite name=\"" + countryCode.Trim().ToLowerInvariant() + "\">";
    }
}
