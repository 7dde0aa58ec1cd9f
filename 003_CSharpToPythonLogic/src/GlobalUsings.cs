global using System;
global using System.Collections.Generic;
global using CSharpToPythonLogic;
global using _g832 = CSharpToPythonLogic.StringExtensions;
global using _g852 = CSharpToPythonLogic.CloneExtensions;
