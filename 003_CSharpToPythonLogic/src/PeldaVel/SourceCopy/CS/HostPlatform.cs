/// <summary>
/// The operating system the converter runs on: Windows, Linux or macOS.
/// </summary>
public enum HostPlatform
{
    Windows,
    Linux,
    MacOS
}
