/// <summary>
/// The conversion options shared by the engine and the two programs: the languages of the product (from
/// <see cref="ProductFileType"/>) and the conversion choices kept in <see cref="ConverterOptions"/>.
/// </summary>
internal sealed class ConversionOptions
{
    private const string TempDictionaryValuesCodeKey = "temp_dictionary_values_code";
    private const string TempDictionaryValuesCodeExpKey = "temp_dictionary_values_code_expression";
    private const string ReflectionDefaultsKey = "reflection_default_values";
    private const string FrameworkDefaultsKey = "framework_default_values";
    private const string SkipDefaultCallsKey = "skip_default_calls";
    private const string NameOfAsFunctionKey = "keep_nameof_as_function";
    private const string RawDateTimeDefaultsKey = "keep_raw_datetime_defaults";

    public static ConversionOptions Instance { get; } = new ConversionOptions();

    private ConversionOptions()
    {
    }

    /// <summary>A dictionary value read by index is first stored in a temporary variable.</summary>
    public bool TempDictionaryValuesCode
    {
        get => ConverterOptions.GetOption(TempDictionaryValuesCodeKey, false);
        set => ConverterOptions.PutOption(TempDictionaryValuesCodeKey, value);
    }

    /// <summary>With <see cref="TempDictionaryValuesCode"/>, the temporary is also used inside expressions.</summary>
    public bool TempDictionaryValuesCodeExp
    {
        get => ConverterOptions.GetOption(TempDictionaryValuesCodeExpKey, false);
        set => ConverterOptions.PutOption(TempDictionaryValuesCodeExpKey, value);
    }

    /// <summary>Optional parameter defaults read by reflection keep their .NET form (System.Reflection.Missing.Value, DateTime.Parse).</summary>
    public static bool UseReflectionDefaults
    {
        get => ConverterOptions.GetOption(ReflectionDefaultsKey, false);
        set => ConverterOptions.PutOption(ReflectionDefaultsKey, value);
    }

    /// <summary>Optional parameter defaults of framework methods keep their .NET form.</summary>
    public static bool UseFrameworkDefaults
    {
        get => ConverterOptions.GetOption(FrameworkDefaultsKey, false);
        set => ConverterOptions.PutOption(FrameworkDefaultsKey, value);
    }

    /// <summary>Arguments that start with "default" are left as they are when named arguments are converted.</summary>
    public static bool SkipDefaultCalls
    {
        get => ConverterOptions.GetOption(SkipDefaultCallsKey, false);
        set => ConverterOptions.PutOption(SkipDefaultCallsKey, value);
    }

    /// <summary>nameof(x) stays a function call instead of becoming the name as a string.</summary>
    public static bool KeepNameOfAsFunction
    {
        get => ConverterOptions.GetOption(NameOfAsFunctionKey, false);
        set => ConverterOptions.PutOption(NameOfAsFunctionKey, value);
    }

    /// <summary>A DateTime parameter default keeps the raw value text.</summary>
    public static bool KeepRawDateTimeDefaults
    {
        get => ConverterOptions.GetOption(RawDateTimeDefaultsKey, false);
        set => ConverterOptions.PutOption(RawDateTimeDefaultsKey, value);
    }

    /// <summary>The target qualifies with the C++ scope operator "::".</summary>
    public static bool UseCppScopeOperator => ProductFileType.TargetIsCPlus;

    public static bool IsVisualBasicSource => ProductFileType.SourceIsVB;

    public static bool SourceIsVB => ProductFileType.SourceIsVB;
    public static bool SourceIsCSharp => ProductFileType.SourceIsCSharp;
    public static bool TargetIsVB => ProductFileType.TargetIsVB;
    public static bool TargetIsCSharp => ProductFileType.TargetIsCSharp;
    public static bool TargetIsCpp => ProductFileType.TargetIsCPlus;
    public static bool TargetIsJava => ProductFileType.TargetIsJava;
    public static bool TargetIsPython => ProductFileType.TargetIsPython;
}
