/*
 * Drives the add-in through the shared Host the way a user would. Each test queues answers for
 * message boxes and callbacks for dialogs before the action that opens them. It then presses
 * ribbon or pane controls on the UI thread through Host.Ui and checks the recorded box texts, pane
 * controls, mail properties and what the service reports. All tests share one process-wide Host
 * and the static GlobalData, so the constructor empties the queues and the box record, and tests
 * that change settings restore them through WithSettings. Most tests sign in directly with SignIn
 * rather than through the login dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using PMPro.OutlookPluginDesktop;
using PMPro.OutlookPluginDesktop.UserControls;
using PMPro.OutlookPluginDesktop.WCF;
using RalsaVik.DataObjects.Outlook.Interfaces.ServiceContracts;
using RalsaVik.ObjectOutlook;
using Xunit;

namespace PMPro.Tests
{
    /// <summary>What a user does with the add-in, each done in the stand-in Outlook as a user would.</summary>
    public class AddInTests
    {
        /// <summary>
        /// Host.Instance is built on first access, so the first test to be constructed starts the
        /// service and the Outlook window, and every later test reuses them.
        /// </summary>
        private readonly Host host = Host.Instance;

        /// <summary>
        /// xUnit builds a new instance for each test, so clearing here drops leftovers from the
        /// previous test; an unused Answers entry would otherwise answer this test's first message
        /// box.
        /// </summary>
        public AddInTests()
        {
            host.Boxes.Clear();
            host.Answers.Clear();
            host.Dialogs.Clear();
        }

        /// <summary>
        /// Only fetches the databases for the credentials; callers choose a database and press
        /// btnLogin themselves.
        /// </summary>
        private static void Login(Form form, string username, string password)
        {
            Host.Find<TextBox>(form, "txtUsername").Text = username;
            Host.Find<TextBox>(form, "txtPassword").Text = password;
            Host.Find<Button>(form, "btnGetDatabases").PerformClick();
        }

        /// <summary>
        /// The two settings are static and outlive the test, so they are restored in finally even
        /// when an assertion inside the action fails.
        /// </summary>
        private void WithSettings(Action action)
        {
            bool sync = GlobalData.SyncHistoricalEmails;
            int days = GlobalData.NoOfDaysOfHistoricalEmailsToSync;
            try
            {
                action();
            }
            finally
            {
                GlobalData.SyncHistoricalEmails = sync;
                GlobalData.NoOfDaysOfHistoricalEmailsToSync = days;
            }
        }

        [Fact]
        public void Start_ShowsThePMProTabWithAHiddenPaneAndTheServiceAddressOfTheSettings()
        {
            Assert.Equal("PM Pro", host.Ribbon.tab1.Label);
            Assert.Equal(new[] { "Login", "Search", "Settings" }, host.Ribbon.group1.Items.Select(c => c.Label));
            Assert.IsType<OutlookTaskPane>(host.Pane.Control);
            Assert.False(host.PaneVisibleAtStart);
            Assert.Equal(GlobalData.ServiceUrl, host.UrlAtStart);
        }

        [Fact]
        public void Login_SignsInToTheChosenDatabaseAndShowsItOnThePane()
        {
            // Clearing the user first means a non-null user afterwards can only come from the
            // dialog.
            GlobalData.User = null;
            host.Dialogs.Enqueue(form =>
            {
                Login(form, "anna", "oaktree");
                // Index 1 is the second database returned for these credentials.
                Host.Find<ComboBox>(form, "cboDatabases").SelectedIndex = 1;
                Host.Find<Button>(form, "btnLogin").PerformClick();
            });
            // Ui returns only after the click handler ends, which for the modal login dialog is
            // after the queued callback has finished with it.
            host.Ui(() => host.Ribbon.btnLogin.PerformClick());

            Assert.Equal("Hartley Webb Family", GlobalData.User.DBName);
            Assert.Equal("Hartley Webb Family", host.Control<Label>("lblDatabaseName").Text);
        }

        [Fact]
        public void Login_WithAWrongPassword_IsRefusedWithAWarningAndSetsNoUser()
        {
            GlobalData.User = null;
            host.Dialogs.Enqueue(form =>
            {
                Login(form, "anna", "wrong");
                // The second fetch succeeds, so the form holds a database list before the wrong
                // password is tried at login.
                Login(form, "anna", "oaktree");
                Host.Find<TextBox>(form, "txtPassword").Text = "wrong";
                Host.Find<Button>(form, "btnLogin").PerformClick();
                // Closing without a successful login makes the ribbon handler show the third
                // warning; all three boxes get Cancel because Answers is empty.
                form.Close();
            });
            host.Ui(() => host.Ribbon.btnLogin.PerformClick());

            Assert.Null(GlobalData.User);
            Assert.Equal(new[]
            {
                "Warning: No databases were found for this username and password.",
                "Warning: The username or password is incorrect.",
                "Warning: Please log in first."
            }, host.Boxes);
        }

        [Fact]
        public void RibbonActions_BeforeLogin_WarnAndOpenNothing()
        {
            GlobalData.User = null;
            host.Ui(() =>
            {
                // The toggle starts unpressed, the same state OpenPane uses, so the click asks for
                // the pane; without a user it only warns.
                host.Ribbon.btnTaskPane.Checked = false;
                host.Ribbon.btnTaskPane.PerformClick();
                host.Ribbon.btnSettings.PerformClick();
            });

            Assert.Equal(new[] { "Warning: Please log in first.", "Warning: Please log in first." }, host.Boxes);
            Assert.False(host.Pane.Visible);
        }

        [Fact]
        public void SearchToggle_OpensThePaneWithFeeEarnersAndFollowsItsVisibility()
        {
            host.SignIn();
            host.OpenPane();

            Assert.True(host.Pane.Visible);
            // Index 0 of this list is the "All" entry, which Search selects by default.
            var feeEarners = (List<OutlookFeeEarner>)host.Control<ComboBox>("cboFeeEarners").DataSource;
            Assert.Equal(new[] { "All", "Hartley, Anna", "Webb, Daniel" }, feeEarners.Select(f => f.Display));

            // The pane's own close button
            host.Ui(() => host.Pane.Visible = false);
            // The toggle follows the pane's visibility, so hiding the pane unchecks it.
            Assert.False(host.Ribbon.btnTaskPane.Checked);
        }

        [Fact]
        public void Search_FindsOpenFilesByText_ClosedOnesWhenAsked_ByFeeEarner_AndSortsByAColumn()
        {
            host.SignIn();
            host.OpenPane();

            Assert.Equal(new[] { "F100" }, host.Search("smith"));
            // Closed files are left out unless includeClosed is set, which adds F090 after F100.
            Assert.Equal(new[] { "F100", "F090" }, host.Search("smith", includeClosed: true));
            // feeEarner 2 is the third combo entry, so only that fee earner's file is listed.
            Assert.Equal(new[] { "F101" }, host.Search("", feeEarner: 2));

            // Searching again gives two rows in service order (F100, F090), so sorting by
            // FileNumber visibly reverses them.
            host.Search("smith", includeClosed: true);
            host.Ui(() =>
            {
                var grid = host.Control<DataGridView>("grdFiles");
                grid.Sort(grid.Columns["FileNumber"], ListSortDirection.Ascending);
            });
            Assert.Equal(new[] { "F090", "F100" }, host.Files());
        }

        [Fact]
        public void Search_WithNoServiceListening_ShowsAndLogsTheError_AndTheAddInGoesOn()
        {
            host.SignIn();
            host.OpenPane();
            // The add-in writes one log file per day under this folder; the invariant culture
            // keeps the date in the name independent of the machine's settings.
            var log = Path.Combine("C:\\Temp\\PMProOutlookAddInLogs", DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + ".log");
            // Only text appended during this test is searched, starting from the old length, or
            // from 0 when the file does not exist yet.
            long logged = File.Exists(log) ? new FileInfo(log).Length : 0;
            // The proxy URL is static, so the finally block restores ServiceBase for the retry
            // below and for later tests.
            Proxy<IOutlookBL>.Url = "http://localhost:8749/PMPro";
            try
            {
                host.Search("smith");
            }
            finally
            {
                Proxy<IOutlookBL>.Url = Host.ServiceBase;
            }

            var box = Assert.Single(host.Boxes);
            string prefix = "Error: Error encountered." + Environment.NewLine + "Error: ";
            Assert.StartsWith(prefix, box);
            // The text after the prefix is the error message, which must also appear in the log on
            // its own "  Message: " line.
            Assert.Contains("  Message: " + box.Substring(prefix.Length) + Environment.NewLine, File.ReadAllText(log).Substring((int)logged));
            // The same search succeeds once the URL is back, showing the add-in kept working after
            // the failure.
            Assert.Equal(new[] { "F100" }, host.Search("smith"));
        }

        [Fact]
        public void Search_ByTheSelectedEmailAddress_ResolvesExchangeSenders_AndWarnsForSeveralEmails()
        {
            host.SignIn();
            host.OpenPane();
            host.Select("T06");
            // With no search text, the address of the single selected email alone finds F102.
            Assert.Equal(new[] { "F102" }, host.Search("", byEmail: true));

            host.Select("T06", "T07");
            // With two emails selected, the email-address search is refused with a single warning.
            Assert.Equal(new[] { "F102" }, host.Search("Oak", byEmail: true));
            Assert.Equal(new[] { "Warning: If you want to search for files associated the the selected email address, please ensure that you have only 1 email selected." }, host.Boxes);
        }

        [Fact]
        public void LinkButton_Yes_LinksAndTagsTheWholeConversation()
        {
            host.SignIn();
            host.Link("T01", "F100", DialogResult.Yes);

            Assert.Equal("Information: Email sucessfully linked.", host.Boxes.Last());
            // T01 to T03 share a conversation in the test mailbox, so answering Yes tags each one
            // with "[number]  description" (two spaces) and links each one at the service.
            foreach (var entryID in new[] { "T01", "T02", "T03" })
            {
                Assert.Equal("[F100]  Purchase of 12 Oak Lane", host.Tag(entryID));
                Assert.Equal("F100", host.LinkedFileNumber(entryID));
            }
            // Linking also adds a column for the PMProFileNumber property to the current table
            // view.
            var view = (Microsoft.Office.Interop.Outlook.TableView)host.Explorer.CurrentFolder.CurrentView;
            Assert.Equal("PM Pro Linked File Number", view.ViewFields["PMProFileNumber"].ColumnFormat.Label);
        }

        [Fact]
        public void LinkButton_No_LinksOnlyTheSelectedEmail_AndCancelLinksNothing()
        {
            host.SignIn();
            // Cancel to the question links nothing, so the service reports an empty file number.
            host.Link("T04", "F101", DialogResult.Cancel);
            Assert.Equal("", host.LinkedFileNumber("T04"));

            host.Link("T04", "F101", DialogResult.No);
            Assert.Equal("[F101]  Sale of 4 Mill Road", host.Tag("T04"));
            Assert.Equal("F101", host.LinkedFileNumber("T04"));
            // Answering No links only the selected email, so T05 stays untagged and unlinked.
            Assert.Equal("", host.Tag("T05"));
            Assert.Equal("", host.LinkedFileNumber("T05"));
        }

        [Fact]
        public void LinkButton_ToTheSameFile_IsToldSo_AndToAnotherFile_AsksFirst()
        {
            host.SignIn();
            host.Link("T09", "F100", DialogResult.No);
            // Clearing here makes Boxes.Last reflect only the following links.
            host.Boxes.Clear();

            host.Link("T09", "F100", DialogResult.No);
            Assert.Equal("Already Linked: The selected email has already been linked to the selected file.", host.Boxes.Last());

            // Answers are used in the order the boxes appear; refusing the relink question leaves
            // the email on F100.
            host.Link("T09", "F101", DialogResult.No, DialogResult.No);
            Assert.StartsWith("Link Email to File?: The email \"Relink me\" is already linked to file \"F100\"?", host.Boxes.Last());
            Assert.Equal("F100", host.LinkedFileNumber("T09"));

            host.Link("T09", "F101", DialogResult.No, DialogResult.Yes);
            Assert.Equal("F101", host.LinkedFileNumber("T09"));
            Assert.Equal("[F101]  Sale of 4 Mill Road", host.Tag("T09"));
        }

        [Fact]
        public void DraggingEmailsOntoARow_LinksThemAllToThatRowsFile()
        {
            host.SignIn();
            host.OpenPane();
            Assert.Equal(new[] { "F100", "F101", "F102" }, host.Search(""));
            host.Select("T07", "T08");
            // The single queued answer goes to the first box, the confirmation; any later box gets
            // Cancel.
            host.Answers.Enqueue(DialogResult.No);
            host.Ui(() =>
            {
                var grid = host.Control<DataGridView>("grdFiles");
                // Column 1, row 2 is the third row, F102, in the all-files search above.
                var cell = grid.GetCellDisplayRectangle(1, 2, false);
                // DragEventArgs carries screen coordinates, as a real drop does, so the cell point
                // is converted.
                var point = grid.PointToScreen(new Point(cell.X + 5, cell.Y + 5));
                // The data carries the FileGroupDescriptor format; the emails that get linked are
                // the two selected in the explorer.
                var data = new DataObject("FileGroupDescriptor", new MemoryStream(new byte[4]));
                // OnDragDrop is protected, so reflection raises the grid's DragDrop without a real
                // OLE drag.
                typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(grid, new object[] { new DragEventArgs(data, 0, point.X, point.Y, DragDropEffects.Copy, DragDropEffects.Copy) });
            });

            Assert.StartsWith("Link Emails to File?: You have selected to to link 2 email(s) to file \"F102\"?", host.Boxes[0]);
            Assert.Equal("Information: Email(s) sucessfully linked.", host.Boxes.Last());
            Assert.Equal("F102", host.LinkedFileNumber("T07"));
            Assert.Equal("F102", host.LinkedFileNumber("T08"));
            Assert.Equal("[F102]  Lease of Unit 7, Riverside Park", host.Tag("T08"));
        }

        [Fact]
        public void FolderSwitch_ToAFolderWithoutMail_HidesTheGroupsAndClosesThePane()
        {
            host.SignIn();
            host.OpenPane();
            var folders = host.Explorer.Session.DefaultStore.GetRootFolder().Folders;
            // A folder without mail hides the ribbon group, hides the pane and unchecks the
            // toggle; switching back to Inbox shows the group again.
            host.Ui(() => host.Explorer.CurrentFolder = folders.Single(f => f.Name == "Calendar"));

            Assert.False(host.Ribbon.group1.Visible);
            Assert.False(host.Pane.Visible);
            Assert.False(host.Ribbon.btnTaskPane.Checked);

            host.Ui(() => host.Explorer.CurrentFolder = folders.Single(f => f.Name == "Inbox"));
            Assert.True(host.Ribbon.group1.Visible);
        }

        [Fact]
        public void NewMail_KeepsItsLink_TakesASubjectFileNumber_OrTheConversationsFile()
        {
            host.SignIn();
            // T20 is linked in Outlook and N4 only at the service, both before the new mail
            // arrives.
            host.Link("T20", "F100", DialogResult.No);
            host.LinkAtService("Already filed -#F102#-N4", 101);

            // Send/receive delivers N1 to N4 into the mailbox, and the add-in handles each one as
            // it arrives.
            host.Ui(() => host.Window.OutlookApplication.Session.SendAndReceive(false));

            Assert.Equal("[F100]  Purchase of 12 Oak Lane", host.Tag("N1"));
            Assert.Equal("F100", host.LinkedFileNumber("N1"));
            Assert.Equal("[F101]  Sale of 4 Mill Road", host.Tag("N2"));
            Assert.Equal("F101", host.LinkedFileNumber("N2"));
            Assert.Equal("", host.Tag("N3"));
            Assert.Equal("", host.LinkedFileNumber("N3"));
            Assert.Equal("F100", host.LinkedFileNumber("N4"));
            // Arrival handling must not raise any error box, whatever each mail's outcome.
            Assert.Empty(host.Boxes.Where(b => b.StartsWith("Error")));
        }

        [Fact]
        public void HistoricalSync_AfterLogin_TagsLinkedMailOfTheLastDaysOnly()
        {
            WithSettings(() =>
            {
                host.SignIn();
                // Keys are subject plus EntryID, as LinkedFileNumber builds them, so only service
                // links exist for T10 and T11.
                host.LinkAtService("Old letterT10", 102);
                host.LinkAtService("Recent letterT11", 102);
                // The settings are set after SignIn but before the dialog login, because the sync
                // runs as part of that login.
                GlobalData.SyncHistoricalEmails = true;
                GlobalData.NoOfDaysOfHistoricalEmailsToSync = 30;

                host.Dialogs.Enqueue(form =>
                {
                    Login(form, "anna", "oaktree");
                    // No database is chosen, so the dialog's default selection is used.
                    Host.Find<Button>(form, "btnLogin").PerformClick();
                });
                host.Ui(() => host.Ribbon.btnLogin.PerformClick());

                Assert.Equal("[F101]  Sale of 4 Mill Road", host.Tag("T11"));
                // With a 30-day window only T11 is tagged; T10 falls outside it.
                Assert.Equal("", host.Tag("T10"));
            });
        }

        [Fact]
        public void Settings_SavesBothValues_AndShowsThemNextTime()
        {
            WithSettings(() =>
            {
                host.SignIn();
                host.Dialogs.Enqueue(form =>
                {
                    Host.Find<CheckBox>(form, "chkSyncHistoricalEmails").Checked = false;
                    Host.Find<NumericUpDown>(form, "numDays").Value = 7;
                    Host.Find<Button>(form, "btnSave").PerformClick();
                });
                host.Ui(() => host.Ribbon.btnSettings.PerformClick());

                Assert.False(GlobalData.SyncHistoricalEmails);
                Assert.Equal(7, GlobalData.NoOfDaysOfHistoricalEmailsToSync);
                // Set inside the second dialog's callback, which reads the value the dialog shows
                // when it opens.
                decimal shown = 0;
                host.Dialogs.Enqueue(form =>
                {
                    shown = Host.Find<NumericUpDown>(form, "numDays").Value;
                    // Closing without saving leaves the saved values untouched.
                    form.Close();
                });
                host.Ui(() => host.Ribbon.btnSettings.PerformClick());
                Assert.Equal(7, shown);
            });
        }
    }
}
