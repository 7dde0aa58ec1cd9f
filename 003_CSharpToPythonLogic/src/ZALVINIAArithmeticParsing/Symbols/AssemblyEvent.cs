using System.Reflection;

/// <summary>An event of a type in a referenced assembly, as the symbol table records it.</summary>
internal sealed class AssemblyEvent
{
    public string Name { get; }
    /// <summary>The full name of the type that declares the event.</summary>
    public string DeclaringTypeName { get; }
    /// <summary>The event's delegate type; null when reflection gives none.</summary>
    public ReflectedTypeData HandlerType { get; }
    public bool IsStatic { get; }
    /// <summary>Public or protected: usable from code that derives from or uses the type.</summary>
    public bool IsAccessible { get; }

    public AssemblyEvent(EventInfo eventInfo)
    {
        Name = eventInfo.Name;
        string declaringTypeName = "";
        if (eventInfo.DeclaringType != null)
        {
            ReflectionHelper.GetTypeNames(eventInfo.DeclaringType, out _, out declaringTypeName);
        }
        DeclaringTypeName = declaringTypeName;
        HandlerType = eventInfo.EventHandlerType != null ? new ReflectedTypeData(eventInfo.EventHandlerType) : null;
        MethodInfo adder = eventInfo.AddMethod;
        IsStatic = adder != null && adder.IsStatic;
        IsAccessible = adder != null && (adder.IsPublic || adder.IsFamily || adder.IsFamilyOrAssembly);
    }
}
