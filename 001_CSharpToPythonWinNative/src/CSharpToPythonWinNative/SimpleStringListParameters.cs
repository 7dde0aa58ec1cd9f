using System;
using System.Collections.Generic;

namespace Dorbevo
{
    /// <summary>What a string list dialog edits: how it stores the list, its texts, and the list itself.</summary>
    internal sealed record SimpleStringListParameters(Action<List<string>> Save, string Title, string ListLabel, List<string> Items, string Info, string AddTitle, string ItemLabel);
}
