using System.IO;
using System.Resources;
using System.Text;

/// <summary>
/// Reads the data files embedded in this library (e.g. "utili.ybtime", which holds the Free Edition line limit).
/// </summary>
internal static class ResourceStore
{
    public static byte[] Load(string resourceName)
    {
        using Stream stream = typeof(ResourceStore).Assembly.GetManifestResourceStream(resourceName);
        if (stream == null)
        {
            throw new MissingManifestResourceException("The resource '" + resourceName + "' is missing from " + typeof(ResourceStore).Assembly.GetName().Name + ".");
        }

        using MemoryStream buffer = new MemoryStream();
        stream.CopyTo(buffer);
        return buffer.ToArray();
    }

    /// <summary>
    /// A resource holds UTF-8 text; returns it without a byte order mark or surrounding white space.
    /// </summary>
    public static string Decode(byte[] data)
    {
        return Encoding.UTF8.GetString(data).TrimStart('\uFEFF').Trim();
    }
}
