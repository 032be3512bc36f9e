using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PMPro.OutlookPluginDesktop.Classes;
using PMPro.OutlookPluginDesktop.WCF;
using RalsaVik.ObjectOutlook;
using System.Linq;
using RalsaVik.DataObjects.Outlook.Interfaces.ServiceContracts;
using PMPro.OutlookPluginDesktop.Properties;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace PMPro.OutlookPluginDesktop.UserControls 
{
    public partial class OutlookTaskPane : UserControl
    {
        /// <summary>
        /// Result of the last search; null until LoadFiles has run once. ClearFiles empties this
        /// same list, so the grid and this field share one instance after a clear.
        /// </summary>
        private List<OutlookFile> _files { get; set; }
        private List<OutlookFeeEarner> _feeEarners { get; set; }
        /// <summary>
        /// Last email picked from the explorer selection. It is kept between calls, so a search or
        /// link can act on an email chosen earlier if the current selection holds no mail item.
        /// </summary>
        private Outlook.MailItem _selectedEmail;

        public OutlookTaskPane()
        {
            this.InitializeComponent();

            //Default files to be an empty list, so the grid has a data source
            grdFiles.DataSource = new List<OutlookFile>();
            
            //Set the combo box data source
            cboFeeEarners.ValueMember = "RecordID";
            cboFeeEarners.DisplayMember = "Display";
            cboFeeEarners.DataSource = new List<OutlookFeeEarner>();
        }

        public void LoadFeeEarners()
        {
            //Get all fee earners from the DB
            using (var bl = new Proxy<IOutlookBL>())
                _feeEarners = bl.Execute(x => x.GetOutlookFeeEarners());

            //Sort alphabetically by the fee earner display
            _feeEarners = _feeEarners.OrderBy(x => x.Display).ToList();

            //Add an "All" fee earner at the start of the list, this will represent no fee earner selection in the search
            OutlookFeeEarner feeEarner = new OutlookFeeEarner() { RecordID = 0, Display = "All" };
            // The "All" entry is inserted after sorting so it always stays first, whatever the
            // other names are. Its RecordID of 0 is passed to the search as "no fee earner".
            _feeEarners.Insert(0, feeEarner);

            //Set the fee earners to the combo box data source
            cboFeeEarners.DataSource = _feeEarners;
        }

        public void LoadFiles()
        {
            //Default the user email address to an empty string
            string email = "";

            //If a number of emails are highlighted, and the user has selected to search by email address, we need to warn them
            Outlook.Explorer explorer = Globals.ThisAddIn.Application.ActiveExplorer();
            // With more than one item highlighted there is no single sender to search by, so the
            // search stops here before any service call and the grid keeps its previous rows.
            if (explorer != null && explorer.Selection != null && explorer.Selection.Count > 1 && chkUseEmailAddress.Checked == true)
            {
                Logger.ShowWarning("If you want to search for files associated the the selected email address, please ensure that you have only 1 email selected.");
                return;
            }

            //Store the highlighted email
            if (explorer != null && explorer.Selection != null && explorer.Selection.Count > 0)
            {
                // Outlook collections are 1-based, so index 1 is the first highlighted item, not
                // the second.
                object selObject = explorer.Selection[1];
                if (selObject is Outlook.MailItem)
                    _selectedEmail = selObject as Outlook.MailItem;
            }

            //If the user wants to get files attached to a specific email, find the selected email's email address
            if (chkUseEmailAddress.Checked == true && _selectedEmail != null)
                email = GetSenderEmailAddress();

            //Get the files matching the search terms
            using (var bl = new Proxy<IOutlookBL>())
                _files = bl.Execute(x => x.SearchFiles(GlobalData.User.RecordID, txtSearchFiles.Text, chkIncludeClosedFiles.Checked, (int)cboFeeEarners.SelectedValue, email));

            //Set the files to the grid source
            grdFiles.AutoGenerateColumns = true;

            SortableBindingList<OutlookFile> bindingList = new SortableBindingList<OutlookFile>(_files);    
            grdFiles.DataSource = bindingList;        
        }

        private string GetSenderEmailAddress()
        {
            // Exchange senders carry an internal directory address in SenderEmailAddress rather
            // than an SMTP one, so those are resolved through the Exchange user to get the primary
            // SMTP address.
            var sender = _selectedEmail.Sender;
            string email = "";

            //If sender type is Exchange specific types like Exchange mailboxes, public folders, etc
            if (sender.AddressEntryUserType == Outlook.OlAddressEntryUserType.olExchangeUserAddressEntry ||
                sender.AddressEntryUserType == Outlook.OlAddressEntryUserType.olExchangeRemoteUserAddressEntry)
            {
                Outlook.ExchangeUser exchUser;
                exchUser = sender.GetExchangeUser();

                // GetExchangeUser can return null, for example when the directory entry cannot be
                // resolved; the result is then an empty string and the search runs with no sender
                // filter.
                if (exchUser != null)
                    email = exchUser.PrimarySmtpAddress;
            }
            else
            {
                email = _selectedEmail.SenderEmailAddress;
            }

            // The result may be an empty string but is never null when the Exchange path is taken.
            return email;
        }

        public void ClearFiles()
        {
            //Clear files data, so the UI will not display a number of files at the start.
            if (_files != null && _files.Count > 0)
            {
                _files.Clear();
                grdFiles.DataSource = _files;

                //Clear search textbox
                txtSearchFiles.Text = "";
                chkIncludeClosedFiles.Checked = false;
            }
        }

        private bool LinkEmailToFile(bool linkConversation)
        {
            //Get the selected file and selected email
            OutlookFile file = (OutlookFile)grdFiles.CurrentRow.DataBoundItem;

            //Get the already linked file number (if there is one)
            string entryID = _selectedEmail.Subject + _selectedEmail.EntryID;
            string alreadyLinkedFileNumber = GetFileNumberThatEmailIsLinkedTo(entryID);

            //Warn if the user already linked the email to the selected file
            if (alreadyLinkedFileNumber == file.FileNumber)
            {
                Logger.ShowInfo("The selected email has already been linked to the selected file.", "Already Linked");
                return false;
            }

            //Confirm re-linking email from one file to another
            if (ConfirmRelinkEmailToDifferentFile(alreadyLinkedFileNumber, file.FileNumber) == false)
                return false;

            //Update all links between the email and outlook file
            OutlookMethods.LinkOutlookEmailToFile(file, _selectedEmail);

            //Update the PM Pro file number for all the emails associated with the database email record.
            OutlookMethods.SetPMProFileNumberForLinkedEmail(file, _selectedEmail);

            //Set all other emails in the conversation to the same file
            if (linkConversation)
                OutlookMethods.UpdateOtherEmailsInConversation(file, _selectedEmail);

            return true;
        }

        private string GetFileNumberThatEmailIsLinkedTo(string outlookID)
        {
            string linkedFileNumber;
            using (var bl = new Proxy<IOutlookBL>())
                linkedFileNumber = bl.Execute(x => x.GetFileNumberThatEmailIsLinkedTo(outlookID));

            return linkedFileNumber;
        }

        private bool ConfirmRelinkEmailToDifferentFile(string alreadyLinkedFileNumber, string newFileNumber)
        {
            //If there was no already linked file number, return true to procedd
            if (alreadyLinkedFileNumber == "" || alreadyLinkedFileNumber == newFileNumber)
                return true;

            string emailSubject = "\"" + _selectedEmail.Subject + "\"";
            newFileNumber = "\"" + newFileNumber + "\"";
            alreadyLinkedFileNumber = "\"" + alreadyLinkedFileNumber + "\"";

            string message = "The email " + emailSubject + " is already linked to file " + alreadyLinkedFileNumber + "?" + Environment.NewLine +
                             "Would you like to link it to file " + newFileNumber + " instead?";

            var result = Logger.ShowQuestionYesNo(message, "Link Email to File?");
            // Any answer other than No, including closing the dialog, lets the relink go ahead.
            if (result == DialogResult.No)
                return false;

            return true;
        }

        public void SetDatabaseNameLabel(string databaseName)
        {
            lblDatabaseName.Text = databaseName;
        }      

        private void btnLinkEmailToFile_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                if (grdFiles.CurrentRow == null)
                {
                    Logger.ShowWarning("Please select a file.");
                    return;
                }

                //Get the selected email
                Outlook.Explorer explorer = Globals.ThisAddIn.Application.ActiveExplorer();
                if (explorer != null && explorer.Selection != null && explorer.Selection.Count > 0)
                {
                    object selObject = explorer.Selection[1];
                    // A non-mail first item, such as a meeting request, ends the handler with no
                    // message, because the else branch only covers an empty selection.
                    if (selObject is Outlook.MailItem)
                    {
                        _selectedEmail = selObject as Outlook.MailItem;

                        //Display a prompt to also update all other emails in the conversation
                        //Get the selected file and selected email
                        OutlookFile file = (OutlookFile)grdFiles.CurrentRow.DataBoundItem;
                        string subject = "\"" + _selectedEmail.Subject + "\"";
                        string fileNumber = "\"" + file.FileNumber + "\"";

                        string message = "You have selected to link the email " + subject + " to file " + fileNumber + "." + Environment.NewLine +                                                                                                      
                                                    "To also link all emails in the same conversation, click Yes." + Environment.NewLine +
                                                    "To only link the selected email, click No." + Environment.NewLine +
                                                    "To cancel, click Cancel.";

                        var result = Logger.ShowQuestionYesNoCancel(message, "Link Email to File?");
                        // Yes links the whole conversation, No links only this email, and Cancel
                        // stops before any change is made.
                        if (result == DialogResult.Cancel)
                            return;

                        bool linkConversation = false;
                        if (result == DialogResult.Yes)
                            linkConversation = true;

                        //Link the email(s) to the selected file                        
                        bool emailLinked = LinkEmailToFile(linkConversation);
                        if (emailLinked)
                            Logger.ShowInfo("Email sucessfully linked.");
                    }
                }
                else
                    Logger.ShowWarning("Please select an email to link to the file.");

            }
            catch (Exception ex)
            {
                Logger.HandleError(ex, string.Empty);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void grdFiles_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;                

                //Check whether the data being dropped is a MailItem and the driop is not null
                if (e.Data.GetDataPresent("FileGroupDescriptor"))
                {
                    //Get the selected email
                    Outlook.Explorer explorer = Globals.ThisAddIn.Application.ActiveExplorer();
                    if (explorer != null && explorer.Selection != null && explorer.Selection.Count > 0)
                    {
                        // This count includes items that are not emails, so the confirmation can
                        // show more emails than will actually be linked.
                        int emailCount = explorer.Selection.Count;
                        
                        //Get the selected file and selected email
                        Point clientPoint = grdFiles.PointToClient(new Point(e.X, e.Y));                                                                        
                        var hitTestInfo = grdFiles.HitTest(clientPoint.X, clientPoint.Y);
                        // A drop outside any data row gives -1 here, so the Rows lookup below
                        // throws and the error handler reports it.
                        int rowIndex = hitTestInfo.RowIndex;

                        // Moving the current cell makes the drop target the current row, which
                        // LinkEmailToFile reads to choose the file.
                        grdFiles.CurrentCell = grdFiles.Rows[rowIndex].Cells[0];
                        
                        string fileNumber = "\"" + ((OutlookFile)grdFiles.CurrentRow.DataBoundItem).FileNumber + "\"";

                        //Confirm before proceeding
                        string message = string.Format("You have selected to to link {0} email(s) to file {1}?", emailCount, fileNumber) + Environment.NewLine +                                     
                                         "To also link all emails in the same conversation, click Yes." + Environment.NewLine +
                                         "To only link the selected email, click No." + Environment.NewLine +
                                         "To cancel, click Cancel.";

                        var result = Logger.ShowQuestionYesNoCancel(message, "Link Emails to File?");
                        if (result == DialogResult.Cancel)
                            return;

                        bool linkConversation = false;
                        if (result == DialogResult.Yes)
                            linkConversation = true;

                        //Link multiple emails                        
                        bool atLeastOneEmailLinked = false;
                        for (int i = 1; i <= explorer.Selection.Count; i++)
                        {
                            // Each email is made the selected email in turn because
                            // LinkEmailToFile works on _selectedEmail. After the loop, the last
                            // mail item in the selection stays selected.
                            object selObject = explorer.Selection[i];

                            //If the selection object is not a mail item, do not link it to the file
                            if (!(selObject is Outlook.MailItem))
                                continue;

                            //Update all links
                            _selectedEmail = selObject as Outlook.MailItem;
                            // One answer to the prompt applies to every email. Any email already
                            // linked elsewhere asks for its own relink confirmation.
                            bool emailLinked = LinkEmailToFile(linkConversation);
                            if (emailLinked)
                                atLeastOneEmailLinked = true;
                        }
                        
                        if (atLeastOneEmailLinked)
                            Logger.ShowInfo("Email(s) sucessfully linked.");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.HandleError(ex, string.Empty);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }            
        }

        private void grdFiles_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                 // Copy is accepted for any drag. Whether the data is actually an Outlook item is
                 // only checked on drop.
                 e.Effect = DragDropEffects.Copy;
            }
            catch (Exception ex)
            {
                Logger.HandleError(ex, string.Empty);
            }
        }

        private void btnSearchFiles_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                LoadFiles();
            }
            catch (Exception ex)
            {
                Logger.HandleError(ex, string.Empty);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void txtSearchFiles_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    LoadFiles();
                }
            }
            catch (Exception ex)
            {
                Logger.HandleError(ex, string.Empty);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void GroupBoxes_Paint(object sender, PaintEventArgs e)
        {
            GroupBox box = sender as GroupBox;
            DrawGroupBox(box, e.Graphics, Color.Black, Color.Black);
        }

        private void DrawGroupBox(GroupBox box, Graphics g, Color textColor, Color borderColor)
        {
            if (box != null)
            {
                // These brushes and the pen are created on every paint and disposed at its end.
                Brush textBrush = new SolidBrush(textColor);
                Brush borderBrush = new SolidBrush(borderColor);
                Pen borderPen = new Pen(borderBrush);
                SizeF strSize = g.MeasureString(box.Text, box.Font);
                // The border rectangle starts half a text height down, so the top line runs
                // through the middle of the caption.
                Rectangle rect = new Rectangle(box.ClientRectangle.X,
                                               box.ClientRectangle.Y + (int)(strSize.Height / 2), //Move Down
                                               box.ClientRectangle.Width - 1,
                                               box.ClientRectangle.Height - (int)(strSize.Height / 2) - 1); //Decrease Height
                // The background is cleared first so the default group box border is not drawn
                // under this one.
                g.Clear(this.BackColor);
                g.DrawString(box.Text, box.Font, textBrush, box.Padding.Left, 0);

                g.DrawLine(borderPen, rect.Location, new Point(rect.X, rect.Y + rect.Height));
                g.DrawLine(borderPen, new Point(rect.X + rect.Width, rect.Y), new Point(rect.X + rect.Width, rect.Y + rect.Height));
                g.DrawLine(borderPen, new Point(rect.X, rect.Y + rect.Height), new Point(rect.X + rect.Width, rect.Y + rect.Height));

                g.DrawLine(borderPen, new Point(rect.X, rect.Y), new Point(rect.X + box.Padding.Left, rect.Y));
                // The top line is split around the caption: one segment runs up to the left
                // padding and the other resumes past the measured text width, leaving a gap for
                // the caption.
                g.DrawLine(borderPen, new Point(rect.X + box.Padding.Left + (int)(strSize.Width), rect.Y), new Point(rect.X + rect.Width, rect.Y));
                borderPen.Dispose();
                borderBrush.Dispose();
                textBrush.Dispose();
            }
        }
    }
}
