/*
 * Collects which Python modules and typing names the generated code needs, then writes the
 * matching import lines at the top of it. Each Require method only raises a flag. InsertImports
 * reads the flags and inserts text at index 0 of the StringBuilder, so whatever it inserts later
 * ends up higher in the output.
 */
using System;
using System.Text;

internal sealed partial class PythonImports
{
    private bool _usesCallable;
    private bool _usesClassVar;
    private bool _usesCopy;
    private bool _usesDatetime;
    private bool _usesDict;
    private bool _usesEnum;
    private bool _usesGeneric;
    private bool _usesList;
    private bool _usesMath;
    private bool _usesOptional;
    private bool _usesRandom;
    private bool _usesTypeVar;
    private bool _usesTime;

    public void RequireCallable()
    {
        _usesCallable = true;
    }

    public void RequireClassVar()
    {
        _usesClassVar = true;
    }

    public void RequireCopy()
    {
        _usesCopy = true;
    }

    public void RequireDatetime()
    {
        _usesDatetime = true;
    }

    public void RequireDict()
    {
        _usesDict = true;
    }

    public void RequireEnum()
    {
        _usesEnum = true;
    }

    public void RequireGeneric()
    {
        _usesGeneric = true;
    }

    public void RequireList()
    {
        _usesList = true;
    }

    public void RequireMath()
    {
        _usesMath = true;
    }

    public void RequireOptional()
    {
        _usesOptional = true;
    }

    public void RequireRandom()
    {
        _usesRandom = true;
    }

    public void RequireTypeVar()
    {
        _usesTypeVar = true;
    }

    public void RequireTime()
    {
        _usesTime = true;
    }

    public void InsertImports(StringBuilder code)
    {
        // Because every line goes in at index 0, the order is reversed. With math and copy needed,
        // the output starts "import copy", then "import math", then a blank line before the
        // existing code.
        if (_usesMath || _usesRandom || _usesDatetime || _usesCopy || _usesEnum || _usesTime)
        {
            code.Insert(0, "\r\n");
            if (_usesMath)
                code.Insert(0, "import math\r\n");
            if (_usesRandom)
                code.Insert(0, "import random\r\n");
            if (_usesDatetime)
                code.Insert(0, "import datetime\r\n");
            if (_usesCopy)
                code.Insert(0, "import copy\r\n");
            if (_usesEnum)
                code.Insert(0, "from enum import Enum\r\n");
            if (_usesTime)
                code.Insert(0, "import time\r\n");
        }

        // The typing line is only written when this statement option is on. It is inserted last,
        // so it sits above the module imports with a blank line of its own.
        if (Options.StatementOptions.Copyright_LorriVik_g1246)
        {
            if (_usesClassVar || _usesDict || _usesList || _usesTypeVar || _usesGeneric || _usesCallable
                    || _usesOptional)
            {
                code.Insert(0, "\r\n");
                // Names are joined with ", " in the fixed order ClassVar, Dict, List, TypeVar,
                // Generic, Callable, Optional; for example, List and Optional give "from typing
                // import List, Optional".
                string importTyping = "from typing import ";
                string importTypes = "";
                if (_usesClassVar)
                    importTypes += (importTypes.Length > 0 ? ", " : "") + "ClassVar";
                if (_usesDict)
                    importTypes += (importTypes.Length > 0 ? ", " : "") + "Dict";
                if (_usesList)
                    importTypes += (importTypes.Length > 0 ? ", " : "") + "List";
                if (_usesTypeVar)
                    importTypes += (importTypes.Length > 0 ? ", " : "") + "TypeVar";
                if (_usesGeneric)
                    importTypes += (importTypes.Length > 0 ? ", " : "") + "Generic";
                if (_usesCallable)
                    importTypes += (importTypes.Length > 0 ? ", " : "") + "Callable";
                if (_usesOptional)
                    importTypes += (importTypes.Length > 0 ? ", " : "") + "Optional";

                code.Insert(0, importTyping + importTypes + "\r\n");
            }
        }
    }
}
