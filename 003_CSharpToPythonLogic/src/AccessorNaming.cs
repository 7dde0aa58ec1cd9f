/// <summary>The names of the get and set methods that replace a property, and of the field that backs an auto-property.</summary>
internal static class AccessorNaming
{
    public static string GetterName(string propertyName) => AstConversionResources.Get + propertyName.TrimStart('@');

    public static string SetterName(string propertyName) => AstConversionResources.Set + propertyName.TrimStart('@');

    /// <summary>
    /// The backing field name the private member style gives a private auto-property ("_count" or "__count");
    /// false when private members are not marked, and the caller chooses a name.
    /// </summary>
    public static bool TryGetBackingFieldName(string propertyName, bool isPrivate, out string fieldName)
    {
        fieldName = "";
        PrivateMemberStyle style = PythonNames.PrivateMemberStyle;

        if (!isPrivate || style == PrivateMemberStyle.None)
            return false;

        string name = PythonNames.UsesPythonConventions ? PythonNames.ToSnakeCase(propertyName) : propertyName.TrimStart('@');
        fieldName = (style == PrivateMemberStyle.SingleUnderscore ? "_" : "__") + name;
        return true;
    }
}
