/*
 * A two-step sign-in dialog. Get Databases sends the typed credentials to the service and binds
 * the returned databases to the combo box. Login sends the same credentials with the chosen record
 * id. On success it stores the user in GlobalData, shows the database name in the task pane, sets
 * the dialog result to OK and calls OutlookMethods.SetPMProFileNumbers. Each service call opens
 * and disposes its own proxy, and each handler passes any exception to Logger.HandleError.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PMPro.OutlookPluginDesktop.Classes;
using PMPro.OutlookPluginDesktop.UserControls;
using PMPro.OutlookPluginDesktop.WCF;
using RalsaVik.DataObjects.Outlook.Interfaces.ServiceContracts;
using RalsaVik.ObjectOutlook;

namespace PMPro.OutlookPluginDesktop.Forms
{
    /// <summary>
    /// Lists the databases of a username and password, then signs in to the chosen one.
    /// </summary>
    public partial class frmLogin : Form
    {
        public frmLogin()
        {
            this.InitializeComponent();

            // SelectedValue becomes the database's RecordID, which Login casts to int.
            cboDatabases.ValueMember = "RecordID";
            cboDatabases.DisplayMember = "CompanyName";
        }

        private void btnGetDatabases_Click(object sender, EventArgs e)
        {
            try
            {
                List<OutlookDB> databases;
                using (var bl = new Proxy<IOutlookBL>())
                    databases = bl.Execute(x => x.GetUserDatabases(txtUsername.Text, txtPassword.Text));

                //The service returns no databases for a wrong username or password
                cboDatabases.DataSource = databases;
                // The combo box is bound even to an empty list, which clears any earlier choices.
                if (databases.Count == 0)
                    Logger.ShowWarning("No databases were found for this username and password.");
            }
            catch (Exception ex)
            {
                Logger.HandleError(ex, string.Empty);
            }
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            try
            {
                // SelectedValue is null until Get Databases has returned at least one database.
                if (cboDatabases.SelectedValue == null)
                {
                    Logger.ShowWarning("Please select a database.");
                    return;
                }

                OutlookUser user;
                using (var bl = new Proxy<IOutlookBL>())
                    user = bl.Execute(x => x.Authenticate(txtUsername.Text, txtPassword.Text, (int)cboDatabases.SelectedValue));

                if (user == null)
                {
                    Logger.ShowWarning("The username or password is incorrect.");
                    return;
                }

                // Setting User also lets ThisAddIn start tagging newly arrived mail.
                GlobalData.User = user;
                ((OutlookTaskPane)Globals.ThisAddIn.CustomTaskPanes[0].Control).SetDatabaseNameLabel(user.DBName);
                // A modal form closes only after this handler returns, so the tagging call below
                // still runs first.
                this.DialogResult = DialogResult.OK;

                //Tag the recent emails with their linked files, when historical sync is on
                OutlookMethods.SetPMProFileNumbers();
            }
            catch (Exception ex)
            {
                Logger.HandleError(ex, string.Empty);
            }
        }
    }
}
