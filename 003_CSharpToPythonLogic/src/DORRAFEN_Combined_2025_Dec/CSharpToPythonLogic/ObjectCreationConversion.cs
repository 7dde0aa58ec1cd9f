/// <summary>
/// How an object initializer sets one member of a user class ("new Foo { Name = x }"): Python has no object initializers,
/// so each member is set after the object is created, through its setter method when the member is a converted property.
/// </summary>
internal sealed class ObjectCreationConversion
{
    public ObjectCreationConversion(string memberName, bool isProperty)
    {
        MemberName = memberName;
        IsProperty = isProperty;
    }

    public string MemberName { get; }

    public bool IsProperty { get; }

    /// <summary>The Python statement that gives the member of <paramref name="instanceName"/> the value <paramref name="value"/>.</summary>
    public string ConvertInitializer(string instanceName, string value)
    {
        return IsProperty
            ? instanceName + "." + AccessorNaming.SetterName(MemberName) + "(" + value + ")"
            : instanceName + "." + MemberName + " = " + value;
    }
}
