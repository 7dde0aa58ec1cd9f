/*
 * Exposes two converter settings, region handling and main-function generation, as static
 * properties that read and write entries in ConverterOptions under fixed string keys.
 */
namespace Options
{
    public static class PythonConversionOptions
    {
        private const string RegionConversionKey = "region_conversion";
        private const string GenerateMainFunctionKey = "generate_main_function_calling_original_main_method";

        /// <summary>
        /// Maps the two text names this getter accepts to their RegionConversionMode values.
        /// </summary>
        private static readonly System.Collections.Generic.IReadOnlyDictionary<string, RegionConversionMode> RegionConversionValues = new System.Collections.Generic.Dictionary<string, RegionConversionMode>
        {
            { "CommentRegion", RegionConversionMode.CommentRegion },
            { "RemoveRegion", RegionConversionMode.RemoveRegion }
        };

        public static RegionConversionMode RegionConversion
        {
            // Hands _g1858 the key, the name "CommentRegion" and the name table.
            get => ConverterOptions._g1858(RegionConversionKey, "CommentRegion", RegionConversionValues);

            set => ConverterOptions.PutOption(RegionConversionKey, value);
        }

        public static bool GenerateMainFunctionCallingOriginalMain
        {
            // Supplies true as the default argument alongside the key.
            get => ConverterOptions.GetOption(GenerateMainFunctionKey, true);

            set => ConverterOptions.PutOption(GenerateMainFunctionKey, value);
        }
    }
}
