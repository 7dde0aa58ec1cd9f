namespace CSharpToPythonConsole;

/// <summary>
/// The messages of the program about itself: what it misses to run, and the service limit of its maker.
/// </summary>
internal static class ViewAboutWindows {

	public static string MissingItemMustAlwaysShowTag00() {
		return AppCore.CurrentProductName + " cannot run: an item it needs is missing";
	}

	public static string MissingItemMustAlwaysShowTag01() {
		return "Reinstall " + AppCore.CurrentProductName + " or the .NET runtime it runs on";
	}

	/// <summary>The output of a conversion that could not run, as a Python comment.</summary>
	public static string FailMessage() {
		return "# " + MissingItemMustAlwaysShowTag00() + " (" + CompilerCheck._message + "). " + MissingItemMustAlwaysShowTag01() + ".";
	}

	public static string RateLimitReachedMessage() {
		return AppCore.CurrentProductName + " has reached the limit of requests to its online service. Try again later.";
	}
}
