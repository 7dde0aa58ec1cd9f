namespace CSharpToPythonConsole
{
    // An assembly that a project conversion could not resolve, under the names the project converter uses (MissingReference).
    sealed partial class FileConversionsNeededMessage
    {
        public static void Record(List<FileConversionsNeededMessage> messages, string assemblyName, string projectAssemblyName, bool flag) => AddIfNew(messages, assemblyName, projectAssemblyName, flag);

        public void PromptUser() => WriteToConsole();
    }
}
