/*
 * Turns C# class, struct and interface declaration lines into Python class headers. Each public
 * entry point does its own keyword work and then calls ConvertTypeHeader. That method strips
 * modifiers, keeps only the name part, rebuilds the base list in parentheses, may append a
 * Generic[...] base, and ends the line with a colon. For classes it also reports the base class,
 * its type-argument count and whether the type is abstract or static. ConvertClassDeclaration
 * reads those before deleting the keywords. Struct and interface declarations are renamed to class
 * first and take the non-class base path.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CSharpToPythonLogic;

internal static partial class SubstitutionRules
{
    // 1) ======================================================================================
    public static void ConvertClassDeclaration(ref string declaration, ResourcesState? resources, List<string> typeParameters,
        out string baseClass, out int baseTypeArgumentCount, out bool hasBaseList, out bool isAbstractOrStatic, out List<string> baseTypes)
    {
        ConvertTypeHeader(ref declaration, true, resources, typeParameters, out baseClass, out baseTypeArgumentCount, out hasBaseList, out isAbstractOrStatic,
            out baseTypes);

        // These keywords are removed only after ConvertTypeHeader has read abstract and static to
        // set isAbstractOrStatic.
        declaration = TextAssistant.ReplaceKeyword(declaration, "abstract ", "", false, true);
        declaration = TextAssistant.ReplaceKeyword(declaration, "sealed ", "", false, true);
        declaration = TextAssistant.ReplaceKeyword(declaration, "static ", "", false, true);
        CharClassCore.CleanUp(ref declaration);
    }

    // 2) ======================================================================================
    public static void ConvertStructDeclaration(ref string declaration, ResourcesState? resources, List<string> typeParameters, out bool hasBaseList, out List<string> baseTypes)
    {
        // The readonly and ref struct modifiers are dropped, and each one is recorded in
        // ConversionNotes.
        if (TextAssistant.IndexOfWholeWord(declaration, Keywords.ReadOnly, 0, true) > -1)
        {
            declaration = TextAssistant.ReplaceKeyword(declaration, Keywords.ReadOnly + " ", "", false, true);
            ConversionNotes.Add(StructKind.ReadOnlyStruct);
        }

        if (TextAssistant.IndexOfWholeWord(declaration, Keywords.Ref, 0, true) > -1)
        {
            declaration = TextAssistant.ReplaceKeyword(declaration, Keywords.Ref + " ", "", false, true);
            ConversionNotes.Add(StructKind.RefStruct);
        }

        // Renamed before the header pass, which then treats every base as a listed base because
        // isClass is false.
        declaration = TextAssistant.ReplaceKeyword(declaration, Keywords.Struct, Keywords.Class, false, true);

        ConvertTypeHeader(ref declaration, false, resources, typeParameters, out _, out _, out hasBaseList, out _, out baseTypes);
        CharClassCore.CleanUp(ref declaration);
    }

    // 3) ======================================================================================
    public static void ConvertInterfaceDeclaration(ref string declaration, ResourcesState? resources, List<string> typeParameters,
        out List<string> baseTypes)
    {
        declaration = TextAssistant.ReplaceKeyword(declaration, "interface", "class", false, true);

        ConvertTypeHeader(ref declaration, false, resources, typeParameters, out _, out _, out _, out _, out baseTypes);
        CharClassCore.CleanUp(ref declaration);
    }

    // 4) ======================================================================================
    private static void ConvertTypeHeader(ref string declaration, bool isClass, ResourcesState? resources, List<string> typeParameters,
        out string baseClass, out int baseTypeArgumentCount, out bool hasBaseList, out bool isAbstractOrStatic,
        out List<string> baseTypes)
    {
        // Every output starts at its empty default, so a declaration without a base list returns
        // these values.
        baseClass = "";
        baseTypeArgumentCount = 0;
        hasBaseList = false;
        isAbstractOrStatic = false;
        baseTypes = [];

        declaration = TextAssistant.ReplaceKeyword(declaration, "partial ", "", false, true);
        CharClassCore.RemoveModifiers(ref declaration, ConverterState.Instance.ConvertStaticClasses);
        DeclarationCleaner.Clean(ref declaration);

        if (isClass)
        {
            // static counts only while static classes are being converted; abstract always counts.
            if (ConverterState.Instance.ConvertStaticClasses && TextAssistant.IndexOfWholeWord(declaration, Keywords.Static, 0, true) > -1)
                isAbstractOrStatic = true;

            if (TextAssistant.IndexOfWholeWord(declaration, Keywords.Abstract, 0, true) > -1)
                isAbstractOrStatic = true;
        }

        // Only the header is kept, so the type-parameter list and constraints leave the
        // declaration here; generics come back only through the Generic[...] base below.
        TypeResolution.SplitDeclaration(declaration, out string header, out string typeParameterList, out string baseList, out string constraints);
        declaration = header;

        string bases = "";
        if (baseList.Length > 0)
        {
            if (isClass)
            {
                List<string> items = TextAssistant.SplitTopLevel(baseList, ',', false);

                // The first base decides the layout; for Bar<K, V> the lookup name is Bar, with
                // the count taken from CountTypeArguments on the bracketed part.
                string first = items[0].Trim(), firstName;
                int typeArgumentCount = 0;
                if (first.EndsWith('>'))
                {
                    int open = HelperMethods.FindMatchingOpen(first, first.Length - 1);
                    if (open > -1)
                    {
                        typeArgumentCount = TypeServices.CountTypeArguments(first[open..]);
                        firstName = first[..open].TrimEnd();
                    }
                    else
                        firstName = first;
                }
                else
                    firstName = first;

                // With an interface first there is no base class: every item becomes a listed
                // base, and every item goes into baseTypes.
                if (TypeResolution.IsInterface(firstName, typeArgumentCount))
                {
                    hasBaseList = true;

                    for (int i = 0; i < items.Count; i++)
                    {
                        if (i > 0)
                            bases += ", ";

                        string baseName = StripTypeArguments(items[i].Trim());

                        // IDisposable, plain or System-qualified, maps to a Disposable base and
                        // registers the feature.
                        if (baseName == "System.IDisposable" || baseName == "IDisposable")
                        {
                            baseName = "Disposable";
                            FeatureUsage.Register(Feature.DisposableInterface);
                        }

                        bases += baseName;
                    }

                    baseTypes.Add(first);
                    for (int i = 1; i < items.Count; i++)
                        baseTypes.Add(items[i].Trim());
                }
                else
                {
                    // Otherwise the first item is the base class, returned with its type arguments
                    // in baseClass. hasBaseList is true only when more items follow, and only
                    // those later items go into baseTypes.
                    hasBaseList = items.Count > 1;
                    baseClass = first;
                    baseTypeArgumentCount = typeArgumentCount;
                    bases = StripTypeArguments(baseClass);

                    if (hasBaseList)
                    {
                        for (int i = 1; i < items.Count; i++)
                        {
                            bases += ", ";

                            string baseName = StripTypeArguments(items[i].Trim());

                            if (baseName == "System.IDisposable" || baseName == "IDisposable")
                            {
                                baseName = "Disposable";
                                FeatureUsage.Register(Feature.DisposableInterface);
                            }

                            bases += baseName;

                            baseTypes.Add(items[i].Trim());
                        }
                    }
                }
            }
            else
            {
                List<string> items = TextAssistant.SplitTopLevel(baseList, ',', false);

                for (int i = 0; i < items.Count; i++)
                {
                    if (i > 0)
                        bases += ", ";

                    string baseName = StripTypeArguments(items[i].Trim());

                    if (baseName == "System.IDisposable" || baseName == "IDisposable")
                    {
                        baseName = "Disposable";
                        FeatureUsage.Register(Feature.DisposableInterface);
                    }

                    bases += baseName;
                }

                hasBaseList = true;
            }

            // Name conversion runs once on the joined list, after type arguments were stripped.
            TypeNameConverter.Convert(ref bases);
        }

        // resources is dereferenced here, so callers must pass one whenever this option is on and
        // type parameters exist. Example: class Foo<T> : Bar<T>, IDisposable, with Bar not an
        // interface, gives Bar, Disposable before name conversion, then adds Generic[T].
        if (Options.Generics.UseGenericBase && typeParameters != null && typeParameters.Count > 0)
        {
            if (bases.Length > 0)
                bases += ", ";

            bases += "Generic[";
            for (int i = 0; i < typeParameters.Count; i++)
            {
                if (i > 0)
                    bases += ", ";

                bases += typeParameters[i];
            }

            bases += "]";

            resources.Imports.RequireGeneric();
            common.AddTypeHintsFromList(resources.TypeVarNames, typeParameters);
        }

        if (bases.Length > 0)
            declaration += "(" + bases + ")";

        // The colon is added even without bases, so class Foo becomes class Foo:.
        declaration += ":";

        TextAssistant.NormalizeWhitespace(ref declaration);
    }

    // --------------------------------------------------------------------------------------

    private static string StripTypeArguments(string typeName)
    {
        // Drops a trailing generic argument list, so Dictionary<string, int> becomes Dictionary;
        // if no opening bracket is found the name is returned unchanged.
        if (typeName.EndsWith('>'))
        {
            int open = HelperMethods.FindGenericStart(typeName, typeName.Length - 1);
            return open > -1 ? typeName[..open].TrimEnd() : typeName;
        }

        return typeName;
    }
}
