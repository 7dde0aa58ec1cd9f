/// <summary>The imports that one converter recorded, joined to those of the run.</summary>
internal sealed partial class PythonImports
{
    /// <summary>Requires each import that <paramref name="other"/> requires.</summary>
    public void Add(PythonImports other)
    {
        if (other == null || ReferenceEquals(other, this))
            return;

        _usesCallable |= other._usesCallable;
        _usesClassVar |= other._usesClassVar;
        _usesCopy |= other._usesCopy;
        _usesDatetime |= other._usesDatetime;
        _usesDict |= other._usesDict;
        _usesEnum |= other._usesEnum;
        _usesGeneric |= other._usesGeneric;
        _usesList |= other._usesList;
        _usesMath |= other._usesMath;
        _usesOptional |= other._usesOptional;
        _usesRandom |= other._usesRandom;
        _usesTypeVar |= other._usesTypeVar;
        _usesTime |= other._usesTime;
    }
}
