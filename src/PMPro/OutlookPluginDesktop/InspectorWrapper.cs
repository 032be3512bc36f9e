/*
 * Creates a search task pane and keeps it and the ribbon in step with Outlook's explorer window.
 * The constructor adds the pane hidden. It then subscribes to the pane's visibility changes and to
 * folder switches on the explorer that is active at that moment; explorers opened later are not
 * hooked here. On a folder switch, the ribbon groups are shown only for mail folders, and leaving
 * mail also hides the pane. Changes to the pane's visibility are copied into the ribbon's Search
 * toggle.
 */
using System;
using Outlook = Microsoft.Office.Interop.Outlook;
using PMPro.OutlookPluginDesktop.Forms;
using Microsoft.Office.Tools;
using PMPro.OutlookPluginDesktop.UserControls;
using PMPro.OutlookPluginDesktop.Classes;

namespace PMPro.OutlookPluginDesktop
{
    public class InspectorWrapper
    {
        private Outlook.Inspector inspector;
        private CustomTaskPane taskPane;

        /// <summary>
        /// Creates the hidden search pane and hooks the explorer's folder switches and the pane's
        /// visibility.
        /// </summary>
        public InspectorWrapper()
        {
            this.taskPane = Globals.ThisAddIn.CustomTaskPanes.Add(new OutlookTaskPane(), "PM Pro");
            this.taskPane.Visible = false;
            this.taskPane.VisibleChanged += TaskPane_VisibleChanged;
            Globals.ThisAddIn.Application.ActiveExplorer().FolderSwitch += CurrentExplorer_FolderSwitch;
        }

        private void CurrentExplorer_FolderSwitch()
        {
            var explorer = Globals.ThisAddIn.Application.ActiveExplorer();
            var folder = explorer.CurrentFolder;
            // The folder's default item type picks the branch. For example, switching from the
            // Inbox (olMailItem) to the Calendar hides every group, leaving the tab with no
            // visible groups.
            var type = folder.DefaultItemType;
            if (type == Outlook.OlItemType.olMailItem)
            {
                foreach (var tab in Globals.Ribbons[explorer].OutlookRibbon.Tabs)
                {
                    foreach (var group in tab.Groups)
                    {
                        group.Visible = true;
                    }
                }
            }
            else
            {
                foreach (var tab in Globals.Ribbons[explorer].OutlookRibbon.Tabs)
                {
                    foreach (var group in tab.Groups)
                    {
                        group.Visible = false;
                    }
                }
                this.taskPane.Visible = false;
            }
        }

        private void TaskPane_VisibleChanged(System.Object sender, EventArgs e)
        {
            // Runs on every visibility change, including the hide in CurrentExplorer_FolderSwitch,
            // so the toggle follows the pane.
            Globals.Ribbons[Globals.ThisAddIn.Application.ActiveExplorer()].OutlookRibbon.btnTaskPane.Checked = this.taskPane.Visible;
        }

        public CustomTaskPane CustomTaskPane
        {
            get { return this.taskPane; }
        }
    }
}
