/*
 * Connects the add-in to Outlook. FinishInitialization calls InternalStartup, which wires Startup
 * and Shutdown. Startup points the service proxy at the saved address and subscribes to NewMailEx.
 * Each batch of arrived items is then split into EntryIDs and looked up, and every mail item goes
 * to OutlookMethods.SetPMProFileNumberForNewEmail, but only after a login has set GlobalData.User.
 */
using System;
using PMPro.OutlookPluginDesktop.Classes;
using PMPro.OutlookPluginDesktop.WCF;
using RalsaVik.DataObjects.Outlook.Interfaces.ServiceContracts;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace PMPro.OutlookPluginDesktop
{
    public partial class ThisAddIn
    {
        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            try
            {
                // The address is read once, here, before any proxy is created.
                Proxy<IOutlookBL>.Url = GlobalData.ServiceUrl;
                this.Application.NewMailEx += Application_NewMailEx;
            }
            catch (Exception ex)
            {
                Logger.HandleError(ex, string.Empty);
            }
        }

        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Outlook passes the EntryIDs of the arrived items, separated by commas. Mail is only tagged
        /// while a user is signed in, since every lookup needs the service.
        /// </summary>
        private void Application_NewMailEx(string EntryIDCollection)
        {
            try
            {
                if (GlobalData.User == null)
                    return;

                // Because the catch is outside the loop, a failed lookup or tagging stops the rest
                // of the batch.
                foreach (string entryID in EntryIDCollection.Split(','))
                {
                    // Items that are not mail items make the cast give null, and they are skipped.
                    var newItem = this.Application.Session.GetItemFromID(entryID) as Outlook.MailItem;
                    if (newItem != null)
                        OutlookMethods.SetPMProFileNumberForNewEmail(newItem);
                }
            }
            catch (Exception ex)
            {
                Logger.HandleError(ex, string.Empty);
            }
        }

        private void InternalStartup()
        {
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }
    }
}
