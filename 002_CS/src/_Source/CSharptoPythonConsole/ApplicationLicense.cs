/*
 * Keeps the app's license code, id and activation time in static fields backed by SettingsStore,
 * and decides whether the app leaves limited mode. LoadLicense reads the stored values and checks
 * them with IsValidLicense, clearing them if the check fails. It then loads the activation time
 * and sets AppState.LimitedMode to false only when IsExpired is false. SaveLicense stores a new
 * code and uses the current time as the activation time, while RejectLicense records the code as
 * rejected before clearing it. The expiry properties combine the activation time, the month term
 * LicenseDecoder gives for the id, and any expiration the decoder reads from the code.
 */
#pragma warning disable

using System;
using System.Text;
using System.Diagnostics;
using CSharpToPythonConsole;
using CSharpToPythonLogic;

internal static class ApplicationLicense
{
    private const string MissingValue = "missing";
    private static string licenseCode = "";
    private static string licenseId = "";
    private static long activationTicks = 0;

    /// <summary>
    /// The code is empty before anything is loaded, and it holds MissingValue after a clear or when
    /// no code is stored, so both count as unlicensed.
    /// </summary>
    public static bool IsLicensed => licenseCode.Length > 0 && licenseCode != MissingValue;

    public static string LicenseCode
    {
        [DebuggerHidden()]
        get
        {
            return licenseCode;
        }
    }

    [DebuggerHidden()]
    public static string LicenseId
    {
        get
        {
            return licenseId;
        }
    }

    [DebuggerHidden()]
    public static void RejectLicense()
    {
        // This flag is persisted, so every later IsValidLicense call fails for any code while it
        // stays set.
        SettingsStore.SetBool(SettingKeys.LicenseRejected(), true);
        SettingsStore.SetString(SettingKeys.RejectedLicenseCode(), licenseCode);

        // This must come after the code is saved on the line above, because ClearLicense
        // overwrites licenseCode.
        ClearLicense();
    }

    [DebuggerHidden()]
    public static bool IsLicenseRejected
    {
        get
        {
            return SettingsStore.GetBool(SettingKeys.LicenseRejected(), false);
        }
    }

    [DebuggerHidden()]
    private static void ClearLicense()
    {
        licenseCode = MissingValue;
        licenseId = "";
        activationTicks = 0;

        // These entries are deleted, so a later LoadLicense gets the MissingValue default for the
        // code and returns early.
        SettingsStore.Delete(SettingKeys.LicenseCode());
        SettingsStore.Delete(SettingKeys.LicenseId());
        SettingsStore.Delete(SettingKeys.ActivationDate());
    }

    [DebuggerHidden()]
    public static void LoadLicense(out string rejectedCode)
    {
        rejectedCode = "";

        licenseId = SettingsStore.GetString(SettingKeys.LicenseId(), "");
        // With no stored code this returns before validation, and LimitedMode stays as it was.
        licenseCode = SettingsStore.GetString(SettingKeys.LicenseCode(), MissingValue);

        if (licenseCode == MissingValue)
            return;

        if (!IsValidLicense(licenseCode, licenseId))
        {
            // This hands the failing code to the caller before ClearLicense replaces it with
            // MissingValue.
            rejectedCode = licenseCode;
            ClearLicense();

            return;
        }

        // The activation time is read only after validation passes, because IsExpired and the date
        // properties depend on it.
        activationTicks = SettingsStore.GetLong(SettingKeys.ActivationDate(), 0);

        if (IsExpired)
        {
            return;
        }
        // This is the only place the code shown changes LimitedMode.
        AppState.LimitedMode = false;
    }

    [DebuggerHidden()]
    public static void SaveLicense(string code, string id)
    {
        licenseCode = code;
        licenseId = id;
        activationTicks = DateTime.Now.Ticks;

        SettingsStore.SetString(SettingKeys.LicenseCode(), licenseCode);
        SettingsStore.SetString(SettingKeys.LicenseId(), licenseId);
        SettingsStore.SetLong(SettingKeys.ActivationDate(), activationTicks);
    }

    [DebuggerHidden()]
    public static bool IsValidLicense(string code, string id)
    {
        // The checks run in this order: empty code, the global rejection flag, a code rejected
        // before, revocation, whether the id has a term, the code's format, and finally the id
        // range.
        if (code.Length == 0)
        {
            return false;
        }

        if (IsLicenseRejected)
        {
            return false;
        }

        if (SettingsStore.GetString(SettingKeys.RejectedLicenseCode(), "") == code)
        {
            return false;    // prevent attempt to authenticate bad registration code each time app launches
        }   

        if (LicenseDecoder.IsRevoked(code, id))
        {
            // Recording the code here lets the check above reject it quickly on later launches.
            SettingsStore.SetString(SettingKeys.RejectedLicenseCode(), code);
            return false;
        }

        int term;
       
        if (!LicenseDecoder.TryGetTerm(id, out term))
        {
            return false;
        }

        if (LicenseFormat.IsWellFormed(code))
        {
            LicenseDecoder.GetIdRange(code, out int lower, out int upper);

            // A non-positive bound or a non-numeric id is accepted. For example, with a range of
            // 100 to 200, id "150" passes and id "250" fails.
            return lower <= 0 || upper <= 0 || !int.TryParse(id, out int x) || (x >= lower && x <= upper);
        }

        return false;
    }

    [DebuggerHidden()]
    public static DateTime ExpirationDate
    {
        get
        {
            if (IsLicensed)
            {
                long dt = LicenseDecoder.GetExpiration(licenseCode, out _, out _, out bool isTrial);
                if (dt > 0)
                {
                    // One hard-coded id and code fragment get a fixed date here, and IsExpired
                    // uses the same pair and date, so change both together.
                    if (licenseId == "13720" && StringExtensions.Includes(licenseCode, "83113HQ"))
                    {
                        return new DateTime(2026, 11, 4);
                    }

                    // This is one month in ticks counted from now, so its length depends on the
                    // current month.
                    long shift = new DateTime(DateTime.Now.AddMonths(1).Ticks).Ticks - new DateTime(DateTime.Now.Ticks).Ticks;

                    // If activation came before the code's embedded date plus a month, the term
                    // runs from activation; otherwise it runs from that date plus a month.
                    if (activationTicks < dt + shift)
                    {
                        return new DateTime(activationTicks + LicenseTermTicks);
                    }

                    return new DateTime(dt + shift + LicenseTermTicks);
                }
                else if (isTrial)
                {
                    // A trial code with no embedded date counts its term from activation.
                    return new DateTime(activationTicks + LicenseTermTicks);
                }
            }

            // MinValue means there is no date, and ExpirationMessage then returns an empty string.
            return DateTime.MinValue;
        }
    }


    [DebuggerHidden()]
    public static string ExpirationMessage
    {
        get
        {
            DateTime dom = ExpirationDate;

            if (dom == DateTime.MinValue)
            {
                return "";
            }

            if (IsExpired)
            {
                return "Your Premium Edition license expired on " + dom.ToLongDateString() + ".";
            }
            return "Your Premium Edition license expires on " + dom.ToLongDateString() + ".";
        }
    }

    private static long LicenseTermTicks
    {
        get
        {
            if (LicenseDecoder.TryGetTerm(licenseId, out int shiftSpan))
            {
                // The month count is turned into ticks from now. An id with no term gives 0, which
                // makes validAt in IsExpired just activation plus one day.
                return new DateTime(DateTime.Now.AddMonths(shiftSpan).Ticks).Ticks - new DateTime(DateTime.Now.Ticks).Ticks;
            }

            return 0;
        }
    }

    [DebuggerHidden()]
    public static bool IsExpired
    {
        get
        {
            if (IsLicensed)
            {
                long time = new DateTime(DateTime.Now.AddDays(1).Ticks).Ticks - new DateTime(DateTime.Now.Ticks).Ticks; // one day leeway in case the user's clock is behind some
                // validAt is activation, plus the term, plus one day of leeway.
                long validAt = activationTicks + LicenseTermTicks + time;
                long dt = LicenseDecoder.GetExpiration(licenseCode, out bool isPerpetual, out bool isSingleYear, out _);

                if (dt > 0)
                {
                    if (licenseId == "13720" && StringExtensions.Includes(licenseCode, "83113HQ"))
                    {
                        if (DateTime.Now.Ticks > new DateTime(2026, 11, 4).Ticks)
                        {
                            return true;
                        }
                        return false;
                    }

                    long shift = new DateTime(DateTime.Now.AddMonths(1).Ticks).Ticks - new DateTime(DateTime.Now.Ticks).Ticks;

                    // This mirrors ExpirationDate, but only this first branch includes the one-day
                    // leeway.
                    if (activationTicks < dt + shift)
                    {
                        if (DateTime.Now.Ticks > validAt)
                        {
                            return true;
                        }
                    }
                    else if (DateTime.Now.Ticks > dt + shift + LicenseTermTicks)
                    {
                        return true;
                    }
                }
                else
                {
                    // A recorded last run past validAt counts as expired even if the current clock
                    // reads earlier.
                    if (AppCore.LastRunTicks > validAt)
                    {
                        return true;
                    }

                    if (isPerpetual)
                    {
                        return false;
                    }

                    // Without an embedded date, a code that is not perpetual but is single-year is
                    // always treated as expired.
                    if (isSingleYear)
                    {
                        return true;
                    }

                    if (DateTime.Now.Ticks > validAt)
                    {
                        return true;
                    }
                }
            }

            // An unlicensed state reports not expired.
            return false;
        }
    }
}
