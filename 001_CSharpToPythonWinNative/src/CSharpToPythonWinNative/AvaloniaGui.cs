/*
 * Helpers for the Avalonia windows: loading bundled images through the avares asset scheme,
 * copying a proportional vertical scroll position from one ScrollViewer to another, and searching
 * a control tree for visible text. The text search walks logical descendants and strips the
 * access-key underscore from the content of labels, check boxes and radio buttons. It also
 * recurses into tab pages and layout containers. Through its out parameter it reports which tab
 * page held the match, so the caller can switch to it.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.LogicalTree;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Threading;
using System;

namespace Dorbevo
{
    internal static class GuiUtilities
    {
        /// <summary>
        /// Name is a file under the Images folder of the AvaloniaImages assembly; each call opens
        /// the asset stream again and builds a new Bitmap, so nothing is cached.
        /// </summary>
        public static Bitmap LoadImage(string Name)
        {
            string path = $"avares://AvaloniaImages/Images/{Name}";
            return new Bitmap(AssetLoader.Open(new Uri(path)));
        }

        //Avalonia doesn't seem to have a way to synchronize group box scrolling:
        public static void avalonia_sync_scroll(ScrollViewer copyFrom, ScrollViewer copyTo)
        {
            // The position is taken as a fraction of the source's total extent, so views of
            // different lengths line up: offset 300 of extent 1200 gives 0.25, and a target extent
            // of 800 then scrolls to 200.
            double prevScrollPos = (copyFrom.Offset.Y / copyFrom.Extent.Height);
            copyTo.Offset = new Avalonia.Vector(copyTo.Offset.X, prevScrollPos * copyTo.Extent.Height);
        }

        /// <summary>
        /// Returns true at the first control whose visible text contains text, as judged by
        /// string_utilities.index_of. tabIndex is -1 unless the match is a tab header or lies
        /// inside a tab page, in which case it is set to that page's index.
        /// </summary>
        public static bool find_control_by_visible_text(string text, Control ctlContainer, out int tabIndex)
        {
            tabIndex = -1;
            foreach (Control ctl in ctlContainer.GetLogicalDescendants())
            {
                if (ctl is Label || ctl is CheckBox || ctl is RadioButton)
                {
                    string ctlText;
                    if (ctl is Label)
                        ctlText = ((Label)ctl).Content.ToString();
                    else if (ctl is CheckBox)
                        ctlText = ((CheckBox)ctl).Content.ToString();
                    else if (ctl is RadioButton)
                        ctlText = ((RadioButton)ctl).Content.ToString();
                    else
                        break;
                    // An underscore marks the access key, and only the first single one is cut
                    // here because a doubled underscore stands for a literal one; for "_Save
                    // __all" the loop stops at index 0 and yields "Save __all".
                    string stripped = null;
                    for (int idx = 0; idx < ctlText.Length; ++idx)
                    {
                        if (ctlText[idx] == '_') //__ means a literal underscore - not used for accelerator key
                        {
                            if (idx + 1 >= ctlText.Length || ctlText[idx + 1] != '_')
                            {
                                if (idx == 0)
                                    stripped = ctlText.Substring(idx + 1);
                                else
                                    stripped = ctlText.Substring(0, idx) + ctlText.Substring(idx + 1);
                                break;
                            }
                        }
                    }
                    if (stripped == null)
                        stripped = ctlText;
                    // Every remaining underscore is then dropped, so "Save __all" is compared as
                    // "Save all".
                    stripped = stripped.Replace("_", "");

                    if (string_utilities.index_of(stripped, text) > -1)
                        return true;
                }
                else if (ctl is TabControl)
                {
                    TabControl tabControl = (TabControl)ctl;
                    // Each page is checked by its header first, then by its content, and a match
                    // on either reports that page's index i.
                    for (int i = 0; i < tabControl.ItemCount; ++i)
                    {
                        if (string_utilities.index_of(((TabItem)tabControl.Items[i]).Header.ToString(), text) > -1)
                        {
                            tabIndex = i;
                            return true;
                        }
                        if (GuiUtilities.find_control_by_visible_text(text, (Control)tabControl.Items[i], out tabIndex))
                        {
                            tabIndex = i;
                            return true;
                        }
                    }
                }
                else if (ctl is Panel || ctl is StackPanel || ctl is DockPanel || ctl is Border)
                {
                    // Layout containers are searched through a recursive call, and a match found
                    // there ends the whole search at once.
                    if (GuiUtilities.find_control_by_visible_text(text, ctl, out tabIndex))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
