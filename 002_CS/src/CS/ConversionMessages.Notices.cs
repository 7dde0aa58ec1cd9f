namespace CSharpToPythonConsole
{
    static partial class ConversionMessages
    {
        /// <summary>
        /// After a folder conversion: the Free Edition's limit on each converted file (whether the output was cut short
        /// is in the message) and where to buy a licence; empty for a licensed edition.
        /// </summary>
        public static string OutputNotice {
            get {
                if (!ConversionState.IsLimitedEdition) {
                    return "";
                }
                return AppCore.ConversionLimitMessage + "\r\n" + LicenseMessages.PurchasePrompt() + ": " + LanguageList.GetPurchaseUrl(AppCore._currentProductEnum);
            }
        }

        /// <summary>After a snippet or file conversion that has a result, before it is saved.</summary>
        public static string _conversionSaveAsMessage {
            get { return "The conversion to " + LanguageStringData.TargetLanguageName + " is complete."; }
        }
    }
}
