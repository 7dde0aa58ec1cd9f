/*
 * Shows an original file and its converted file side by side. Each combo box lists its files by
 * their path below the files' common folder. Picking an original loads it and selects the
 * converted file at the same relative place, or failing that one with the same name, and that
 * selection loads the converted file too. Once each text box's template is applied, its scroll
 * viewer is hooked so that scrolling either box scrolls the other, and a flag stops the echo. The
 * window's size and place are restored on open and saved on closing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;

namespace Dorbevo
{
    // The original and converted files of a folder or project: a pair chosen from the two lists (the converted file of
    // an original is chosen with it where one matches), shown side by side and scrolled together.
    internal partial class winCompareNonSynced : Window
    {
        /// <summary>
        /// The scroll viewers inside the text boxes' templates; each stays null until its template
        /// is applied.
        /// </summary>
        private ScrollViewer? _originalScroll;
        private ScrollViewer? _convertedScroll;
        /// <summary>
        /// True while one viewer is moving the other, so the other's ScrollChanged does not move
        /// the first back.
        /// </summary>
        private bool _scrolling;

        public winCompareNonSynced()
        {
            InitializeComponent();
        }

        public winCompareNonSynced(List<string> originalFiles, List<string> convertedFiles) : this()
        {
            AddFiles(cboOriginal, originalFiles);
            AddFiles(cboConverted, convertedFiles);
            winMain.SetCodeFonts(txtOriginal, txtConverted);
            winMainSettings.restore_form_state(this);
            // Selecting the first original fires cboOriginal_SelectionChanged, which loads that
            // file and its matching converted file.
            if (cboOriginal.ItemCount > 0)
                cboOriginal.SelectedIndex = 0;
        }

        /// <summary>The files as items: Content is the path below the folder the files have in common, Tag the full path.</summary>
        private static void AddFiles(ComboBox list, List<string> files)
        {
            // Starts from the first file's folder and climbs until every file lies below it; for
            // example C:\a\b\x.cs and C:\a\c\y.cs give C:\a, and the items show b\x.cs and c\y.cs.
            string root = files.Count > 0 ? Path.GetDirectoryName(files[0]) ?? "" : "";
            foreach (string file in files)
            {
                // The separator is appended so that C:\ab\x.cs is not taken as lying below C:\a.
                // The comparison is ordinal, so case must match. An empty root means there is no
                // common folder, and the items then show full paths.
                while (root.Length > 0 && !file.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal))
                    root = Path.GetDirectoryName(root) ?? "";
            }
            foreach (string file in files)
                list.Items.Add(new ComboBoxItem { Content = root.Length > 0 ? Path.GetRelativePath(root, file) : file, Tag = file });
        }

        /// <summary>The converted file of an original: the one at the same place below its folder, else the first of the same name.</summary>
        private int MatchingConvertedIndex(string originalName)
        {
            string originalStem = Path.ChangeExtension(originalName, null);
            int sameName = -1;
            for (int i = 0; i < cboConverted.ItemCount; i++)
            {
                string convertedName = (string)((ComboBoxItem)cboConverted.Items[i]!).Content!;
                // A match on the same relative path apart from the extension wins at once, for
                // example sub\Foo.cs with sub\Foo.py. Otherwise the first item whose file name is
                // Foo in any folder is kept as the fallback.
                if (string.Equals(Path.ChangeExtension(convertedName, null), originalStem, StringComparison.OrdinalIgnoreCase))
                    return i;
                if (sameName < 0 && string.Equals(Path.GetFileNameWithoutExtension(convertedName), Path.GetFileName(originalStem), StringComparison.OrdinalIgnoreCase))
                    sameName = i;
            }
            return sameName;
        }

        private static string ReadFile(ComboBox list)
        {
            // Returns empty text when nothing is selected or the file no longer exists.
            return list.SelectedItem is ComboBoxItem item && File.Exists((string)item.Tag!) ? File.ReadAllText((string)item.Tag!) : "";
        }

        private void cboOriginal_SelectionChanged(object? sender, SelectionChangedEventArgs e)
        {
            txtOriginal.Text = ReadFile(cboOriginal);
            if (cboOriginal.SelectedItem is ComboBoxItem item)
            {
                int converted = MatchingConvertedIndex((string)item.Content!);
                // With no match, the converted selection is left as it was.
                if (converted > -1)
                    cboConverted.SelectedIndex = converted;
            }
        }

        private void cboConverted_SelectionChanged(object? sender, SelectionChangedEventArgs e)
        {
            txtConverted.Text = ReadFile(cboConverted);
        }

        private void txtOriginal_TemplateApplied(object? sender, TemplateAppliedEventArgs e)
        {
            _originalScroll = e.NameScope.Find<ScrollViewer>("PART_ScrollViewer");
            if (_originalScroll != null)
                _originalScroll.ScrollChanged += (s, args) => ScrollTogether(_originalScroll, _convertedScroll);
        }

        private void txtConverted_TemplateApplied(object? sender, TemplateAppliedEventArgs e)
        {
            _convertedScroll = e.NameScope.Find<ScrollViewer>("PART_ScrollViewer");
            if (_convertedScroll != null)
                _convertedScroll.ScrollChanged += (s, args) => ScrollTogether(_convertedScroll, _originalScroll);
        }

        private void ScrollTogether(ScrollViewer from, ScrollViewer? to)
        {
            // Skipped while a sync is already running, before the other viewer exists, or while
            // either viewer has no content height.
            if (_scrolling || to == null || from.Extent.Height <= 0 || to.Extent.Height <= 0)
                return;
            _scrolling = true;
            GuiUtilities.avalonia_sync_scroll(from, to);
            _scrolling = false;
        }

        protected override void OnClosing(WindowClosingEventArgs e)
        {
            base.OnClosing(e);
            winMainSettings.save_form_state(this);
        }

        private void cmdClose_Click(object? sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
