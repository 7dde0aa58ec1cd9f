/*
 * The text shown while a conversion waits for the .NET assemblies to be read.
 */
namespace Dorbevo
{
    internal static class uiMessages
    {
        public const string MessageWaitingForMetadataRefThread = "Reading the .NET assemblies that conversions look types up in...";
    }
}
