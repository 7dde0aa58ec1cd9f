using CSharpToPythonLogic;

namespace CSharpToPythonCodeConverter
{
    /// <summary>Where the shared frameworks of the .NET SDKs are.</summary>
    internal static class SdkFrameworkFolders
    {
        /// <summary>The .NET "shared" folder the options found at start (ApplicationOptions.InitializeOptions); "" when there is none.</summary>
        public static string UserSdkSharedFolder => ConverterOptions.UserDotNetSdkFolderPath;
    }
}
