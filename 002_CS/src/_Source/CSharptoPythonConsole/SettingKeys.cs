/// <summary>
/// The keys under which the settings store (ElnoRio, the .usr file) keeps the licence and the time of the last run.
/// </summary>
internal static class SettingKeys
{
    public static string LicenseCode() => "license_code";

    public static string LicenseId() => "license_id";

    public static string ActivationDate() => "license_activation_date";

    public static string LicenseRejected() => "license_rejected";

    public static string RejectedLicenseCode() => "rejected_license_code";

    public static string LastRun() => "last_run_ticks";
}
