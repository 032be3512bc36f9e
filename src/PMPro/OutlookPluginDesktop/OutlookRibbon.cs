/*
 * Handles the PM Pro ribbon's Login, Search and Settings buttons. Load creates the
 * InspectorWrapper that owns the pane; if that fails, the error is logged and _inspectorWrapper
 * stays null. Search and Settings require GlobalData.User to be set. A login marks the pane's
 * files for clearing and then re-applies the toggle's state. Each handler sends its exceptions to
 * Logger.HandleError so they do not reach Outlook.
 */
using System;
using System.Windows.Forms;
using PMPro.OutlookPluginDesktop.Classes;

namespace PMPro.OutlookPluginDesktop
{
    public partial class OutlookRibbon
    {
        InspectorWrapper _inspectorWrapper;
        /// <summary>
        /// Set after each login, so the next time the pane is shown it drops the previous session's
        /// files before loading fee earners.
        /// </summary>
        private bool _filesClearNeeded = false;

        private void OutlookRibbon_Load(object sender, Microsoft.Office.Tools.Ribbon.RibbonUIEventArgs e)
        {
            try
            {
                _inspectorWrapper = new InspectorWrapper();
            }
            catch (Exception ex)
            {
                Logger.HandleError(ex, string.Empty);
            }
        }

        private void btnTaskPane_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            try
            {
                if (GlobalData.User == null)
                {
                    Logger.ShowWarning("Please log in first.", "");
                    return;
                }

                var taskPane = _inspectorWrapper.CustomTaskPane;
                if (taskPane != null)
                {
                    // The toggle's Checked value drives the pane. When this is called from
                    // btnLogin_Click, it re-applies the toggle's current checked state.
                    taskPane.Visible = ((Microsoft.Office.Tools.Ribbon.RibbonToggleButton)sender).Checked;
                    if (taskPane.Visible)
                    {
                        var control = (PMPro.OutlookPluginDesktop.UserControls.OutlookTaskPane)taskPane.Control;
                        if (_filesClearNeeded)
                        {
                            control.ClearFiles();
                            _filesClearNeeded = false;
                        }
                        control.LoadFeeEarners();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.HandleError(ex, string.Empty);
            }
        }

        private void btnLogin_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            try
            {
                using (var dialog = new PMPro.OutlookPluginDesktop.Forms.frmLogin())
                {
                    dialog.ShowDialog();
                    this._filesClearNeeded = true;
                    // Runs after the dialog closes, whatever its result. If no user is set by
                    // then, the login warning appears instead.
                    btnTaskPane_Click(this.btnTaskPane, e);
                }
            }
            catch (Exception ex)
            {
                Logger.HandleError(ex, string.Empty);
            }
        }

        private void btnSettings_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            try
            {
                if (GlobalData.User == null)
                {
                    Logger.ShowWarning("Please log in first.", "");
                    return;
                }

                using (var dialog = new PMPro.OutlookPluginDesktop.Forms.frmSettings())
                {
                    dialog.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Logger.HandleError(ex, string.Empty);
            }
        }
    }
}
