/*
 * Defines plain data holders in the view-model namespace: an empty base class, plus types for an
 * assembly entry with a selection flag, a conversion history entry and a message tied to a file
 * line. Each type only stores its constructor arguments in get-only properties, except the
 * selection flag, which also has a setter.
 */
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Media;
using Avalonia.Platform.Storage;
using Avalonia.Controls;

namespace AvaloniaMVVM.ViewModels
{
    public class ViewModelBase
    {
        public ViewModelBase()
        {
        }
    }
    public class NETAssembly
    {
        public string _name { get; }
        /// <summary>
        /// The only settable property among these types, so the selection can change after
        /// construction.
        /// </summary>
        public bool _selected { get; set; }
        public NETAssembly(string name, bool selected)
        {
            _name = name;
            _selected = selected;
        }
    }
    public class HistoryItem
    {
        public string _sourceLocation { get; }

        public string _targetLocation { get; }

        /// <summary>
        /// Held as text, so no date parsing or validation happens here.
        /// </summary>
        public string _dateConverted { get; }

        public string _originalMessages { get; }

        public HistoryItem(string sourceLocation, string targetLocation, string dateConverted, string originalMessages)
        {
            _sourceLocation = sourceLocation;
            _targetLocation = targetLocation;
            _dateConverted = dateConverted;
            _originalMessages = originalMessages;
        }

    }
    public class Message
    {
        public string _file { get; }
        public int _lineNumber { get; }
        public string _lineText { get; }

        public Message(string file, int lineNumber, string lineText)
        {
            _file = file;
            _lineNumber = lineNumber;
            _lineText = lineText;
        }
    }
}
