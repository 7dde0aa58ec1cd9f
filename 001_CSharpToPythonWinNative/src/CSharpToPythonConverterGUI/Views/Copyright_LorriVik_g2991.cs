using System.IO;
using CSharpToPythonLogic;

namespace CSharpToPythonCodeConverter
{
    /// <summary>Where the shared frameworks of the .NET SDKs are.</summary>
    internal static class Copyright_LorriVik_g2991
    {
        /// <summary>The "shared" folder of the dotnet folder the options name, else of the running .NET; "" when there is none.</summary>
        public static string _g1844
        {
            get
            {
                string userFolder = ConverterOptions.UserDotNetSdkFolderPath;
                string folder = userFolder.Length > 0 ? Path.Combine(userFolder, "shared") : Path.GetDirectoryName(Path.GetDirectoryName(PackageCatalog.RuntimeFolder));
                return Directory.Exists(folder) ? folder : "";
            }
        }
    }
}
