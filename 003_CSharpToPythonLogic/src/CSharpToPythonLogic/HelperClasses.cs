/*
 * Supplies the Python source text for helper classes that translated code can rely on: a no-op
 * disposable base, wrappers that carry ref and out argument values, and a TryParse helper. Each
 * property is expression-bodied, so every read rebuilds its string. Python lines are joined with
 * carriage returns and indented four spaces.
 */
namespace LorriVik
{
    internal static class HelperClasses
    {
        public static string DisposableInterfaceClassName => "Disposable";

        /// <summary>
        /// The generated dispose method does nothing, so a class deriving from it is disposable
        /// without custom cleanup.
        /// </summary>
        public static string DisposableInterfaceClassText => "class " + DisposableInterfaceClassName + ":\r    def dispose(self):\r        pass";

        public static string RefObjectClassName => "RefObject";

        /// <summary>
        /// The ref and out wrappers share this one field name, so either kind of wrapper can be
        /// read the same way through arg_value.
        /// </summary>
        public static string RefArgValueFieldName => "arg_value";

        public static string RefObjectText => "# ----------------------------------------------------------------------------------------\r# Copyright © " + CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum) + " Example Code Tools Ltd.\r# This class can be used by anyone provided that the copyright notice remains intact.\r#\r# This class is used to replicate the ability to have 'ref' parameters in Python.\r# ----------------------------------------------------------------------------------------\rclass " + RefObjectClassName + ":\r    def __init__(self, ref_arg):\r        self." + RefArgValueFieldName + " = ref_arg";

        public static string OutArgValueFieldName => "arg_value";

        public static string OutObjectClassName => "OutObject";

        /// <summary>
        /// OutObject starts with arg_value set to None, because an out argument has no incoming
        /// value.
        /// </summary>
        public static string OutObjectText => "# ----------------------------------------------------------------------------------------\r# Copyright © " + CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum) + " Example Code Tools Ltd.\r# This class can be used by anyone provided that the copyright notice remains intact.\r#\r# This class is used to replicate the ability to have 'out' parameters in Python.\r# ----------------------------------------------------------------------------------------\rclass " + OutObjectClassName + ":\r    def __init__(self):\r        self." + OutArgValueFieldName + " = None";

        public static string TryParseHelperClassName => "TryParseHelper";

        /// <summary>
        /// The Python methods write result.arg_value literally, so the wrapper field names must
        /// stay arg_value. On failure they return False and leave arg_value unchanged. For example,
        /// int("3.5") raises and returns False. try_parse_bool accepts only "true" or "false",
        /// ignoring case and surrounding spaces, so " True " gives True and "1" gives False.
        /// </summary>
        public static string TryParseHelperText => "# ----------------------------------------------------------------------------------------\r# Copyright © " + CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum) + " Example Code Tools Ltd.\r# This class can be used by anyone provided that the copyright notice remains intact.\r#\r# This class is used to convert some of the .NET TryParse methods to Python.\r# ----------------------------------------------------------------------------------------\rclass " + TryParseHelperClassName + ":\r    @staticmethod\r    def try_parse_int(s, result):\r        try:\r            result.arg_value = int(s)\r            return True\r        except:\r            return False\r\r    @staticmethod\r    def try_parse_float(s, result):\r        try:\r            result.arg_value = float(s)\r            return True\r        except:\r            return False\r\r    @staticmethod\r    def try_parse_bool(s, result):\r        try:\r            result.arg_value = {\"true\": True, \"false\": False}[s.strip().lower()]\r            return True\r        except:\r            return False";
    }
}
