using System;
using System.Windows.Forms;
using PMPro.OutlookPluginDesktop.Classes;

namespace PMPro.OutlookPluginDesktop.Forms
{
    /// <summary>
    /// Historical sync settings: on or off, and how many days back it reaches.
    /// </summary>
    public partial class frmSettings : Form
    {
        public frmSettings()
        {
            this.InitializeComponent();

            chkSyncHistoricalEmails.Checked = GlobalData.SyncHistoricalEmails;
            numDays.Value = GlobalData.NoOfDaysOfHistoricalEmailsToSync;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                GlobalData.SyncHistoricalEmails = chkSyncHistoricalEmails.Checked;
                GlobalData.NoOfDaysOfHistoricalEmailsToSync = (int)numDays.Value;
                this.DialogResult = DialogResult.OK;

                //Tag the recent emails with the saved settings
                OutlookMethods.SetPMProFileNumbers();
            }
            catch (Exception ex)
            {
                Logger.HandleError(ex, string.Empty);
            }
        }
    }
}
