using System.Globalization;

internal static class NumberUtilities
{
    /// <summary>The integer value of the text (surrounding white space ignored); -1 if it is not an integer.</summary>
    public static int ToInt(string text)
    {
        if (text != null && int.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value))
            return value;

        return -1;
    }
}
