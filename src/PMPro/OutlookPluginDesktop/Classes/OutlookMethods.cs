/*
 * Tags Outlook mail items with a text user property that holds the linked file's number and
 * matter, shows that property as a labelled column in table views, and uploads mail to the service
 * as zipped .msg files. Mail is matched to service records by the key Subject + EntryID, compared
 * case-insensitively with the EL_OutlookId column returned by GetAllLinkedEmailIDs. A bulk pass
 * tags recent mail in the folders of the default store. A new mail first checks for an existing
 * link, then for a -#number#- tag in its subject, then takes a file number from its conversation.
 * Linking one mail by hand pushes its file to the rest of its thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using PMPro.OutlookPluginDesktop.WCF;
using RalsaVik.ObjectOutlook;
using RalsaVik.DataObjects.Outlook.Interfaces.ServiceContracts;

namespace PMPro.OutlookPluginDesktop.Classes
{
    public static class OutlookMethods
    {
        /// <summary>
        /// Does nothing unless historical sync is on. The linked-email table is fetched once and
        /// shared by the whole folder walk. If the root folder's view is not a table view, nothing
        /// is tagged.
        /// </summary>
        public static void SetPMProFileNumbers()
        {
            if (OutlookPluginDesktop.GlobalData.SyncHistoricalEmails)
            {
                DataTable linkedEmails = new DataTable();
                using (var proxy = new Proxy<IOutlookBL>())
                {
                    linkedEmails = proxy.Execute(x => x.GetAllLinkedEmailIDs());
                }

                MAPIFolder rootFolder = Globals.ThisAddIn.Application.ActiveExplorer().Session.DefaultStore.GetRootFolder();
                TableView tableView = rootFolder.CurrentView as TableView;
                if (tableView == null)
                    return;

                RecurseThroughFolders(rootFolder, linkedEmails);
            }
        }

        /// <summary>
        /// A folder whose default item type is not mail, or whose view is not a table view, ends
        /// the walk at that point, so none of its subfolders are visited either.
        /// </summary>
        private static void RecurseThroughFolders(MAPIFolder rootFolder, DataTable linkedEmails)
        {
            if (rootFolder.DefaultItemType != OlItemType.olMailItem)
                return;

            TableView tableView = rootFolder.CurrentView as TableView;
            if (tableView == null)
                return;

            // With NoOfDaysOfHistoricalEmailsToSync set to 30, only items received after now minus
            // 30 days pass the filter. The date is written in the current culture's "g" format.
            DateTime lastXdays = DateTime.Now.AddDays(-OutlookPluginDesktop.GlobalData.NoOfDaysOfHistoricalEmailsToSync);
            Items items = rootFolder.Items;
            items = items.Restrict("[ReceivedTime] > '" + lastXdays.ToString("g") + "'");

            if (items.Count > 0)
            {
                SetPMProFileNumbersForSpecificItems(items, tableView, linkedEmails);
            }

            foreach (MAPIFolder folder in rootFolder.Folders)
            {
                RecurseThroughFolders(folder, linkedEmails);
            }
        }

        /// <summary>
        /// For each MailItem, this ensures the property exists, resets it to empty, fills it from
        /// the first matching row, ensures the view has a labelled column, saves the view and saves
        /// the mail. Items that are not mail are skipped. Because of the reset, a mail with no
        /// matching row loses any earlier value.
        /// </summary>
        public static void SetPMProFileNumbersForSpecificItems(IEnumerable filteredItems, TableView tableView, DataTable linkedEmails)
        {
            foreach (object item in filteredItems)
            {
                if (item is MailItem)
                {
                    MailItem selectedEmail = item as MailItem;

                 //Assign Default PMProFileNumberForSelectedEmail
                    UserProperty userProperty = null;
                    try
                    {
                        // A missing property can surface either as an exception or as null. Both
                        // cases lead to the Add below.
                        userProperty = selectedEmail.UserProperties["PMProFileNumber"];
                    }
                    catch
                    { }
                    if (userProperty == null)
                    {
                        userProperty = selectedEmail.UserProperties.Add("PMProFileNumber", OlUserPropertyType.olText);
                    }

                    userProperty.Value = "";
                    if (linkedEmails != null && linkedEmails.Rows.Count > 0)
                    {
                        foreach (DataRow row in linkedEmails.Rows)
                        {
                            // For subject "Invoice" and EntryID "00AB", the key is "Invoice00AB".
                            // The comparison ignores case.
                            string subjectAgainstOutlookId = selectedEmail.Subject + selectedEmail.EntryID;
                            string linkedEmailsOutlookID = row["EL_OutlookId"] as string;
                            if (string.Compare(subjectAgainstOutlookId, linkedEmailsOutlookID, true) == 0)
                            {
                                // The first matching row wins, and the break stops the scan.
                                userProperty.Value = (string)row["LinkedFileDetails"];
                                break;
                            }
                        }
                    }

                    //Assign View protperty for the tableView that the email is in
                    ViewField viewField = null;
                    try
                    {
                        viewField = tableView.ViewFields["PMProFileNumber"];
                    }
                    catch
                    { }
                    if (viewField == null)
                    {
                        // If adding the column fails, no label is set, but the view and the mail
                        // are still saved.
                        try
                        {
                            viewField = tableView.ViewFields.Add("PMProFileNumber");
                        }
                        catch
                        { }
                    }
                    if (viewField != null)
                    {
                        viewField.ColumnFormat.Label = "PM Pro Linked File Number";
                    }

                    try
                    {
                        // A failure to save the view is shown and logged, but it does not stop the
                        // mail from being saved.
                        tableView.Save();
                    }
                    catch (System.Exception ex)
                    {
                        Logger.HandleError(ex, String.Empty);
                    }

                    selectedEmail.Save();
                }
            }
        }

        /// <summary>
        /// Tries three steps in order, and the first one that succeeds ends the method: an existing
        /// link, a tag in the subject, then the conversation. The linked-email table is fetched
        /// from the service on every call.
        /// </summary>
        public static void SetPMProFileNumberForNewEmail(MailItem newItem)
        {
            DataTable linkedEmails = new DataTable();
            using (var proxy = new Proxy<IOutlookBL>())
            {
                linkedEmails = proxy.Execute(x => x.GetAllLinkedEmailIDs());
            }

            if (EmailIsAlreadyLinkedToAFile(newItem, linkedEmails))
                return;

            if (TryLinkEmailBasedOnFileNumberInSubject(newItem))
                return;

            // The conversation step runs only when the mail's store has conversations enabled.
            Folder folder = newItem.Parent as Folder;
            Store store = folder.Store;
            if (store.IsConversationEnabled)
            {
                Conversation convo = newItem.GetConversation();
                if (convo == null)
                    return;

                // Seeding the list with the new mail's EntryID stops it from being treated as one
                // of the conversation's other members.
                List<string> processedEntryIDs = new List<string>();
                processedEntryIDs.Add(newItem.EntryID);

                SimpleItems itemsInConversation = convo.GetRootItems();
                foreach (object conversationItem in itemsInConversation)
                {
                    if (conversationItem is MailItem)
                    {
                        MailItem conversationMailItem = conversationItem as MailItem;

                        if (!processedEntryIDs.Contains(conversationMailItem.EntryID))
                        {
                            processedEntryIDs.Add(conversationMailItem.EntryID);
                            // The target is newItem and each root mail is the source. An empty
                            // display and a file ID of 0 mean the source's value is copied and the
                            // file ID is looked up by the source's key. If several roots carry a
                            // value, the last one processed wins.
                            CopyFileNumberUserPropertyToDifferentItem(newItem, conversationMailItem, linkedEmails, "", 0);
                        }
                    }
                    // RecurseConversation builds its display from this empty OutlookFile. When
                    // that display begins with "[]", each child copies its parent's value instead.
                    RecurseConversation(conversationItem, convo, linkedEmails, new OutlookFile(), processedEntryIDs);
                }
            }
        }

        /// <summary>
        /// Builds a one-row table in the same shape as the service's rows, so the shared tagging
        /// method matches selectedEmail to the display text. The column is added to the active
        /// explorer's current folder view, which may not be the folder that holds the mail.
        /// </summary>
        internal static void SetPMProFileNumberForLinkedEmail(OutlookFile selectedFile, MailItem selectedEmail)
        {
            MAPIFolder folder = Globals.ThisAddIn.Application.ActiveExplorer().CurrentFolder;
            TableView tableView = folder.CurrentView as TableView;
            if (tableView == null)
                return;

            DataTable linkedEmails = new DataTable();
            linkedEmails.Columns.Add("EL_OutlookId", typeof(string));
            linkedEmails.Columns.Add("LinkedFileDetails", typeof(string));
            // A FileNumber of "F12" and MatterDetails of "Lease" give "[F12]  Lease", with two
            // spaces after the bracket.
            linkedEmails.Rows.Add(selectedEmail.Subject + selectedEmail.EntryID, "[" + selectedFile.FileNumber + "]  " + selectedFile.MatterDetails);

            List<MailItem> items = new List<MailItem>();
            items.Add(selectedEmail);

            SetPMProFileNumbersForSpecificItems(items, tableView, linkedEmails);
        }

        /// <summary>
        /// Returns true as soon as any row's EL_OutlookId equals the mail's Subject + EntryID,
        /// ignoring case.
        /// </summary>
        private static bool EmailIsAlreadyLinkedToAFile(MailItem selectedEmail, DataTable linkedEmails)
        {
            bool isAlreadyLinkedToAFile = false;
            int fileID = 0;
            if (linkedEmails != null && linkedEmails.Rows.Count > 0)
            {
                foreach (DataRow row in linkedEmails.Rows)
                {
                    string subjectAgainstOutlookId = selectedEmail.Subject + selectedEmail.EntryID;
                    string linkedEmailsOutlookID = row["EL_OutlookId"] as string;
                    if (string.Compare(subjectAgainstOutlookId, linkedEmailsOutlookID, true) == 0)
                    {
                        isAlreadyLinkedToAFile = true;
                        fileID = (int)row["EL_FileId"];
                        break;
                    }
                }
            }

            return isAlreadyLinkedToAFile;
        }

        /// <summary>
        /// Returns false when the subject has no tag or the service returns a RecordId of 0.
        /// Otherwise the mail is uploaded to that file and tagged in the current view.
        /// </summary>
        private static bool TryLinkEmailBasedOnFileNumberInSubject(MailItem selectedEmail)
        {
            string fileNumber = GetFileNumberFromSubject(selectedEmail.Subject);

            if (string.IsNullOrEmpty(fileNumber))
                return false;

            OutlookFile outlookFile = new OutlookFile();
            using (var proxy = new Proxy<IOutlookBL>())
            {
                outlookFile = proxy.Execute(x => x.GetOutlookFileFromFileNumber(fileNumber));
            }
            if (outlookFile.RecordId == 0)
                return false;

            LinkOutlookEmailToFile(outlookFile, selectedEmail);
            SetPMProFileNumberForLinkedEmail(outlookFile, selectedEmail);

            return true;
        }

        /// <summary>
        /// Takes the text between the first "-#" and the first "#-". For "Re: -#A123#- lease", the
        /// start is 4 + 2 = 6 and the end tag is at 10, giving "A123". For "-##-", the length is 0,
        /// so the result is empty and the caller returns false.
        /// </summary>
        private static string GetFileNumberFromSubject(string subject)
        {
            string startTag = "-#";
            string endTag = "#-";

            if (string.IsNullOrWhiteSpace(subject))
            {
                return string.Empty;
            }
            else
            {
                if (subject.Contains(startTag) && subject.Contains(endTag))
                {
                    int indexStart = subject.IndexOf(startTag) + 2;
                    // Negative when the first "#-" ends before the number would start.
                    int fileNumberLength = subject.IndexOf(endTag) - indexStart;

                    if (fileNumberLength < 0)
                    {
                        return string.Empty;
                    }

                    return subject.Substring(indexStart, fileNumberLength);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Copies from selectedEmail to every other mail in its thread. Nothing is copied unless
        /// selectedEmail already carries a non-empty property, so it must be tagged before this is
        /// called.
        /// </summary>
        internal static void UpdateOtherEmailsInConversation(OutlookFile selectedFile, MailItem selectedEmail)
        {
            DataTable linkedEmails = new DataTable();
            using (var proxy = new Proxy<IOutlookBL>())
            {
                linkedEmails = proxy.Execute(x => x.GetAllLinkedEmailIDs());
            }

            Folder folder = selectedEmail.Parent as Folder;
            Store store = folder.Store;
            if (store.IsConversationEnabled)
            {
                Conversation convo = selectedEmail.GetConversation();
                if (convo == null)
                    return;

                List<string> processedEntryIDs = new List<string>();
                processedEntryIDs.Add(selectedEmail.EntryID);

                SimpleItems itemsInConversation = convo.GetRootItems();
                foreach (object item in itemsInConversation)
                {
                    if (item is MailItem)
                    {
                        MailItem conversationItem = item as MailItem;

                        if (!processedEntryIDs.Contains(conversationItem.EntryID))
                        {
                            processedEntryIDs.Add(conversationItem.EntryID);
                            // selectedFile.RecordId is passed as the file ID. When it is non-zero,
                            // each updated mail in the thread is also uploaded to that file.
                            CopyFileNumberUserPropertyToDifferentItem(conversationItem, selectedEmail, linkedEmails, "[" + selectedFile.FileNumber + "]  " + selectedFile.MatterDetails, selectedFile.RecordId);
                        }
                    }
                    RecurseConversation(item, convo, linkedEmails, selectedFile, processedEntryIDs);
                }
            }
        }

        /// <summary>
        /// Walks the conversation depth first, and each child mail copies from its parent item.
        /// When the parent is not a MailItem, mailItem is null; the property read in the copy then
        /// throws inside its try, so those children get nothing. The processed list stops a mail
        /// from being updated twice, but the walk still descends into its children.
        /// </summary>
        private static void RecurseConversation(object item, Conversation conversation, DataTable linkedEmails, OutlookFile selectedFile, List<string> processedEntryIDs)
        {
            MailItem mailItem = item as MailItem;
            SimpleItems itemsInConversation = conversation.GetChildren(item);
            if (itemsInConversation.Count > 0)
            {
                foreach (object subItem in itemsInConversation)
                {
                    if (subItem is MailItem)
                    {
                        MailItem conversationItem = subItem as MailItem;
                        if (!processedEntryIDs.Contains(conversationItem.EntryID))
                        {
                            processedEntryIDs.Add(conversationItem.EntryID);
                            CopyFileNumberUserPropertyToDifferentItem(conversationItem, mailItem, linkedEmails, "[" + selectedFile.FileNumber + "]  " + selectedFile.MatterDetails, selectedFile.RecordId);
                        }
                    }
                    RecurseConversation(subItem, conversation, linkedEmails, selectedFile, processedEntryIDs);
                }
            }
        }

        /// <summary>
        /// Writes to targetItem and reads from sourceItem; nothing happens when the source has no
        /// property or an empty one.
        /// </summary>
        private static void CopyFileNumberUserPropertyToDifferentItem(MailItem targetItem, MailItem sourceItem, DataTable linkedEmails, string fileDisplay, int fileID)
        {
            UserProperty sourceProperty = null;
            try
            {
                sourceProperty = sourceItem.UserProperties["PMProFileNumber"];
            }
            catch
            { }
            if (sourceProperty != null && sourceProperty.Value != "")
            {
                UserProperty userProperty = null;
                try
                {
                    userProperty = targetItem.UserProperties["PMProFileNumber"];
                }
                catch
                { }
                if (userProperty == null)
                {
                    userProperty = targetItem.UserProperties.Add("PMProFileNumber", OlUserPropertyType.olText);
                }
                // An empty display, or one built from an empty file number such as "[]  ", copies
                // the source's value. Any other display is written as it stands.
                if (fileDisplay == "" || fileDisplay.StartsWith("[]"))
                {
                    userProperty.Value = sourceProperty.Value;
                }
                else
                {
                    userProperty.Value = fileDisplay;
                }

                targetItem.Save();

                // With no file ID given, the ID comes from the EL_FileId of the row that matches
                // the source mail's key. If no row matches, the ID stays 0 and no upload happens.
                if (fileID == 0)
                {
                    if (linkedEmails != null && linkedEmails.Rows.Count > 0)
                    {
                        foreach (DataRow row in linkedEmails.Rows)
                        {
                            string subjectAgainstOutlookId = sourceItem.Subject + sourceItem.EntryID;
                            string linkedEmailsOutlookID = row["EL_OutlookId"] as string;
                            if (string.Compare(subjectAgainstOutlookId, linkedEmailsOutlookID, true) == 0)
                            {
                                fileID = (int)row["EL_FileId"];
                                break;
                            }
                        }
                    }
                }

                //Link next outlook item in conversation to same file
                if (fileID != 0)
                {
                    OutlookFile file = new OutlookFile()
                    {
                        RecordId = fileID
                    };
                    // Every copy with a known file uploads targetItem, so a thread of n mails can
                    // cause up to n-1 uploads.
                    LinkOutlookEmailToFile(file, targetItem);
                }
            }
        }

        public static void LinkOutlookEmailToFile(OutlookFile selectedFile, MailItem selectedEmail)
        {
            // Each call uses the same temp folder and deletes it in the finally block. The .msg
            // and .zip files therefore never outlive the call, even when the save, zip or service
            // call throws.
            string msgTempFolderPath = Path.Combine(Path.GetTempPath(), "Emails");
            try
            {
                string emailGUID = selectedEmail.Subject + selectedEmail.EntryID;

                //get filename from email subject
                string fileName = selectedEmail.Subject;
                string invalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
                foreach (var invalidChar in invalidChars)
                {
                    // Strips characters that are invalid in file or path names, so "Re: Q3/plan?"
                    // becomes "Re Q3plan". An empty subject gives a file named ".msg".
                    fileName = fileName.Replace(invalidChar.ToString(), "");
                }
                fileName = fileName + ".msg";

                Directory.CreateDirectory(msgTempFolderPath);
                var msgFullPath = Path.Combine(msgTempFolderPath, fileName);
                var zipFullPath = Path.Combine(msgTempFolderPath, fileName + ".zip");
                selectedEmail.SaveAs(msgFullPath);

                // The zip holds one entry, named after the .msg file. Its bytes are read back in
                // full and sent to the service.
                using (FileStream fileStream = new FileStream(zipFullPath, FileMode.Create))
                {
                    using (ZipArchive archive = new ZipArchive(fileStream, ZipArchiveMode.Create))
                    {
                        archive.CreateEntryFromFile(msgFullPath, fileName);
                    }
                }

                byte[] document = File.ReadAllBytes(zipFullPath);

                string sentOrReceived;
                // A mail with no ReceivedByName is treated as sent; any other mail counts as
                // received.
                if (String.IsNullOrEmpty(selectedEmail.ReceivedByName))
                {
                    sentOrReceived = "Sent";
                }
                else
                {
                    sentOrReceived = "Received";
                }

                using (var proxy = new Proxy<IOutlookBL>())
                {
                    proxy.Execute(x => x.LinkOutlookEmailToFile(selectedFile.RecordId, GlobalData.User.RecordID, selectedEmail.Subject, selectedEmail.Body == null ? "" : selectedEmail.Body, fileName + ".zip", document, emailGUID, sentOrReceived));
                }
            }
            finally
            {
                if (Directory.Exists(msgTempFolderPath))
                {
                    Directory.Delete(msgTempFolderPath, true);                    
                }
            }
        }
    }
}
