/*
 * Hosts the service on a loopback address and runs the add-in's OutlookWindow on its own STA
 * thread with a message loop, then offers the helpers the tests call. A WinForms timer on that
 * thread polls every 50 ms for newly visible forms. It records message boxes, found by a private
 * msgbox_text field, in Boxes and answers them from Answers; other forms get the next Dialogs
 * callback or are closed. Ui marshals an action to that thread and blocks until it ends, so the
 * timer handles modal dialogs while the test waits. Parallel tests are disabled because all tests
 * share this instance and the add-in's static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using OutlookHost;
using PMPro.OutlookPluginDesktop;
using PMPro.OutlookPluginDesktop.WCF;
using PMProService;
using RalsaVik.DataObjects.Outlook.Interfaces.ServiceContracts;
using RalsaVik.ObjectOutlook;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PMPro.Tests
{
    /// <summary>
    /// One stand-in Outlook window for the whole run (Globals can be set once a process): the add-in
    /// loaded through the stand-in runtime on a UI thread of its own, the service stand-in on a
    /// loopback port. Message boxes are answered from Answers and recorded in Boxes, other dialogs are
    /// filled by Dialogs, so no test waits on a window.
    /// </summary>
    public sealed class Host
    {
        public const string ServiceBase = "http://localhost:8741/PMPro";
        private static Host instance;
        /// <summary>
        /// Each entry is "title: text" of a message box, in the order the boxes appeared.
        /// </summary>
        public readonly List<string> Boxes = new List<string>();
        /// <summary>
        /// A box shown while the queue is empty gets Cancel.
        /// </summary>
        public readonly Queue<DialogResult> Answers = new Queue<DialogResult>();
        /// <summary>
        /// A non-message form shown while the queue is empty is simply closed.
        /// </summary>
        public readonly Queue<Action<Form>> Dialogs = new Queue<Action<Form>>();
        /// <summary>
        /// Forms already handled, so each is answered once although the timer keeps ticking while
        /// it stays open.
        /// </summary>
        private readonly HashSet<Form> met = new HashSet<Form>();

        private Host()
        {
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            // The service starts before the window so the add-in can reach it as soon as it loads;
            // its data comes from data.xml in the output folder.
            OutlookBL.Start(ServiceBase + "/OutlookBL.svc", Path.Combine(folder, "data.xml"));
            var ready = new ManualResetEvent(false);
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try
                {
                    // The window and add-in are created on this thread, so their controls belong
                    // to its message loop.
                    Window = new OutlookWindow(Path.Combine(folder, "testmailbox.xml"));
                UrlAtStart = Proxy<IOutlookBL>.Url;
                PaneVisibleAtStart = Pane.Visible;
                // Redirected only after UrlAtStart has captured the add-in's own setting.
                Proxy<IOutlookBL>.Url = ServiceBase;
                // This timer ticks on the UI thread's message loop, so it also runs inside the
                // modal loops of dialogs and message boxes.
                var watcher = new System.Windows.Forms.Timer { Interval = 50 };
                watcher.Tick += (s, e) => AnswerOpenWindows();
                watcher.Start();
                Window.Shown += (s, e) => ready.Set();
                }
                catch (Exception ex)
                {
                    // Kept and rethrown on the calling thread once ready is signalled, so a
                    // start-up error fails the test rather than the background thread.
                    failure = ex;
                    ready.Set();
                    return;
                }
                Application.Run(Window);
            });
            // A background thread does not keep the test process alive after the run ends.
            thread.IsBackground = true;
            // WinForms and the Office COM objects need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!ready.WaitOne(TimeSpan.FromMinutes(1)))
                throw new TimeoutException("The Outlook window did not open.");
            if (failure != null)
                throw failure;
        }

        /// <summary>Made on first use; a static initializer would block the UI thread until it ends.</summary>
        public static Host Instance
        {
            get { return instance ?? (instance = new Host()); }
        }

        public OutlookWindow Window { get; private set; }
        public string UrlAtStart { get; private set; }
        public bool PaneVisibleAtStart { get; private set; }
        public OutlookRibbon Ribbon { get { return Globals.Ribbons.OutlookRibbon; } }
        /// <summary>
        /// The add-in's pane is its first custom task pane.
        /// </summary>
        public Microsoft.Office.Tools.CustomTaskPane Pane { get { return Window.AddIn.Factory.CustomTaskPanes[0]; } }
        public Outlook.Explorer Explorer { get { return Window.OutlookApplication.ActiveExplorer(); } }

        private void AnswerOpenWindows()
        {
            // A snapshot, because the open-forms list can change while forms are closed during the
            // loop.
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form == Window || !form.Visible || !met.Add(form))
                    continue;
                var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null)
                {
                    Boxes.Add(form.Text + ": " + text.GetValue(form));
                    // Setting DialogResult on a modal form closes it with that result.
                    form.DialogResult = Answers.Count > 0 ? Answers.Dequeue() : DialogResult.Cancel;
                }
                else
                {
                    var fill = Dialogs.Count > 0 ? Dialogs.Dequeue() : (Action<Form>)(f => f.Close());
                    // Posted rather than called, so the callback runs after this tick returns and
                    // can press buttons that open further boxes for the timer to answer.
                    form.BeginInvoke((MethodInvoker)(() => fill(form)));
                }
            }
        }

        /// <summary>Runs on the UI thread, as a user's action does; gives up after a minute.</summary>
        public void Ui(Action action)
        {
            var result = Window.BeginInvoke(action);
            if (!result.AsyncWaitHandle.WaitOne(TimeSpan.FromMinutes(1)))
                throw new TimeoutException("The UI thread did not finish.");
            // EndInvoke rethrows any exception the action raised on the UI thread.
            Window.EndInvoke(result);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches nested controls too; Single throws when the name matches no control or
            // several.
            return (T)parent.Controls.Find(name, true).Single();
        }

        public T Control<T>(string name) where T : Control
        {
            return Find<T>(Pane.Control, name);
        }

        public T Service<T>(Func<IOutlookBL, T> call)
        {
            using (var proxy = new Proxy<IOutlookBL>())
                return proxy.Execute(call);
        }

        /// <summary>Links an email key to a file at the service only, as another computer would.</summary>
        public void LinkAtService(string emailKey, int fileID)
        {
            Service(x =>
            {
                // The return value exists only to fit Service's Func signature.
                x.LinkOutlookEmailToFile(fileID, GlobalData.User.RecordID, "", "", "a.msg.zip", new byte[1], emailKey, "Received");
                return 0;
            });
        }

        /// <summary>Signs in as frmLogin does, to the first database.</summary>
        public void SignIn()
        {
            // Uses database 1, the first one frmLogin lists for these credentials.
            GlobalData.User = Service(x => x.Authenticate("anna", "oaktree", 1));
        }

        public Outlook.MailItem Mail(string entryID)
        {
            return (Outlook.MailItem)Window.OutlookApplication.Session.GetItemFromID(entryID);
        }

        public string Tag(string entryID)
        {
            var property = Mail(entryID).UserProperties["PMProFileNumber"];
            // An email that has never been tagged has no such property and yields "".
            return property == null ? "" : (string)property.Value;
        }

        public string LinkedFileNumber(string entryID)
        {
            var mail = Mail(entryID);
            // The service keys emails by subject followed by EntryID.
            return Service(x => x.GetFileNumberThatEmailIsLinkedTo(mail.Subject + mail.EntryID));
        }

        public void Select(params string[] entryIDs)
        {
            // Cleared first, so the selection holds exactly the given emails.
            Explorer.ClearSelection();
            foreach (var entryID in entryIDs)
                Explorer.AddToSelection(Mail(entryID));
        }

        /// <summary>Presses the unpressed Search toggle, which opens the pane.</summary>
        public void OpenPane()
        {
            Ui(() =>
            {
                Ribbon.btnTaskPane.Checked = false;
                Ribbon.btnTaskPane.PerformClick();
            });
        }

        /// <summary>Fills the pane's search and presses its search button; returns the file numbers shown.</summary>
        public List<string> Search(string text, bool includeClosed = false, bool byEmail = false, int feeEarner = 0)
        {
            Ui(() =>
            {
                Control<TextBox>("txtSearchFiles").Text = text;
                Control<CheckBox>("chkIncludeClosedFiles").Checked = includeClosed;
                Control<CheckBox>("chkUseEmailAddress").Checked = byEmail;
                // An index into the fee-earner list, where 0 is the "All" entry.
                Control<ComboBox>("cboFeeEarners").SelectedIndex = feeEarner;
                Control<Button>("btnSearchFiles").PerformClick();
            });
            // Read after Ui returns, once the click handler has filled the grid.
            return Files();
        }

        public List<string> Files()
        {
            return Control<DataGridView>("grdFiles").Rows.Cast<DataGridViewRow>().Select(r => ((OutlookFile)r.DataBoundItem).FileNumber).ToList();
        }

        /// <summary>Finds the file, clicks its row, selects the mail and presses Link Email to File.</summary>
        public void Link(string entryID, string fileNumber, params DialogResult[] answers)
        {
            OpenPane();
            // Searching by the file number puts that file in the first row, which is clicked
            // below.
            Search(fileNumber);
            Select(entryID);
            // Queued before the click, because the boxes it raises are answered in this order.
            foreach (var answer in answers)
                Answers.Enqueue(answer);
            Ui(() =>
            {
                var grid = Control<DataGridView>("grdFiles");
                // Making the first row current chooses the file the link button uses.
                grid.CurrentCell = grid.Rows[0].Cells[0];
                Control<Button>("btnLinkEmailToFile").PerformClick();
            });
        }
    }
}
