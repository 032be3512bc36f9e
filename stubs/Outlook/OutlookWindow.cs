// Stand-in for Outlook itself, a host program that can't be had here: a plain window that opens a
// mailbox file, loads the add-in through the stand-in VSTO runtime, and shows the add-in's ribbon tab
// as buttons, the folder tree, the current folder's mails with the view's added columns, and the
// visible task panes docked at the side. Send/Receive delivers the mails that have not arrived yet.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookHost
{
    public class OutlookWindow : Form
    {
        private readonly TreeView folders = new TreeView { Dock = DockStyle.Left, Width = 170, HideSelection = false };
        private readonly ListView mails = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };
        private readonly FlowLayoutPanel ribbon = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36 };
        private readonly Dictionary<Control, RibbonButton> ribbonButtons = new Dictionary<Control, RibbonButton>();
        private readonly Timer refresh = new Timer { Interval = 300 };
        private readonly Outlook.Explorer explorer;

        /// <summary>
        /// Mono's HTTP client resumes its awaits on the UI thread's synchronization context, which the
        /// add-in's synchronous service calls block: without one, they resume on the thread pool.
        /// </summary>
        static OutlookWindow()
        {
            WindowsFormsSynchronizationContext.AutoInstall = false;
        }

        [STAThread]
        public static void Main(string[] args)
        {
            Application.Run(new OutlookWindow(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mailbox.xml")));
        }

        public OutlookWindow(string mailboxPath)
        {
            Text = "Outlook (stand-in) - " + Path.GetFileName(mailboxPath);
            Size = new Size(1200, 680);
            OutlookApplication = new Outlook.Application(mailboxPath);
            explorer = OutlookApplication.ActiveExplorer();
            AddIn = AddInRuntime.Load(Assembly.Load("PMPro.OutlookPluginDesktop"), OutlookApplication);

            // Docking goes from the last control added to the first.
            Controls.Add(mails);
            foreach (var pane in AddIn.Factory.CustomTaskPanes) Controls.Add(PaneHost(pane));
            Controls.Add(folders);
            Controls.Add(ribbon);

            AddRibbonButton(new Button(), "Send/Receive", () => OutlookApplication.Session.SendAndReceive(false));
            foreach (var tab in AddIn.Ribbons.SelectMany(r => r.Tabs))
            {
                ribbon.Controls.Add(new Label { Text = tab.Label + ":", AutoSize = true, Font = new Font(Font, FontStyle.Bold), Margin = new Padding(12, 9, 0, 0) });
                // Only RibbonButton items become controls here, and they show their Label alone.
                // Image, ShowImage and ControlSize are not drawn, though Office draws them, and
                // other kinds of ribbon control are left out.
                foreach (var button in tab.Groups.SelectMany(g => g.Items).OfType<RibbonButton>())
                {
                    var control = button is RibbonToggleButton ? new CheckBox { Appearance = Appearance.Button, AutoCheck = false } : (ButtonBase)new Button();
                    ribbonButtons[control] = button;
                    AddRibbonButton(control, button.Label, button.PerformClick);
                }
            }

            AddFolders(OutlookApplication.Session.DefaultStore.GetRootFolder(), folders.Nodes);
            folders.ExpandAll();
            folders.SelectedNode = folders.Nodes[0];
            folders.AfterSelect += (s, e) => explorer.CurrentFolder = (Outlook.MAPIFolder)e.Node.Tag;
            explorer.FolderSwitch += ShowMails;
            mails.SelectedIndexChanged += (s, e) =>
            {
                explorer.ClearSelection();
                foreach (ListViewItem item in mails.SelectedItems) explorer.AddToSelection(item.Tag);
            };
            // Only the FileGroupDescriptor format is offered. Outlook also offers FileContents,
            // which carries each mail's .msg bytes, so a drop target that reads the contents gets
            // none from this window.
            mails.ItemDrag += (s, e) => mails.DoDragDrop(new DataObject("FileGroupDescriptor", FileGroupDescriptor()), DragDropEffects.Copy | DragDropEffects.Move);
            refresh.Tick += (s, e) => RefreshView();
            refresh.Start();
            FormClosed += (s, e) => AddIn.Shutdown();
            ShowMails();
        }

        public Outlook.Application OutlookApplication { get; private set; }
        public AddInRuntime AddIn { get; private set; }

        private void AddRibbonButton(ButtonBase control, string label, Action click)
        {
            control.Text = label;
            control.AutoSize = true;
            control.MinimumSize = new Size(80, 28);
            control.TextAlign = ContentAlignment.MiddleCenter;
            control.Click += (s, e) =>
            {
                click();
                RefreshView();
            };
            ribbon.Controls.Add(control);
        }

        private Control PaneHost(CustomTaskPane pane)
        {
            var host = new Panel { Dock = DockStyle.Right, Width = pane.Control.Width, Visible = pane.Visible, BorderStyle = BorderStyle.FixedSingle };
            var title = new Panel { Dock = DockStyle.Top, Height = 24 };
            var close = new Button { Text = "x", Dock = DockStyle.Right, Width = 24 };
            close.Click += (s, e) => pane.Visible = false;
            title.Controls.Add(new Label { Text = pane.Title, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft });
            title.Controls.Add(close);
            pane.Control.Dock = DockStyle.Fill;
            host.Controls.Add(pane.Control);
            host.Controls.Add(title);
            pane.VisibleChanged += (s, e) => host.Visible = pane.Visible;
            return host;
        }

        private static void AddFolders(Outlook.MAPIFolder parent, TreeNodeCollection nodes)
        {
            foreach (var folder in parent.Folders)
            {
                var node = nodes.Add(folder.Name);
                node.Tag = folder;
                AddFolders(folder, node.Nodes);
            }
        }

        private static List<Outlook.ViewField> Fields(Outlook.MAPIFolder folder)
        {
            return ((Outlook.TableView)folder.CurrentView).ViewFields.ToList();
        }

        /// <summary>Subject, From, Received, then each field the folder's view holds.</summary>
        private static string[] Row(Outlook.MailItem mail, IEnumerable<Outlook.ViewField> fields)
        {
            return new[] { mail.Subject, mail.SenderName, mail.ReceivedTime.ToString("g") }
                .Concat(fields.Select(f => mail.UserProperties[f.ViewXMLSchemaName] == null ? "" : (string)mail.UserProperties[f.ViewXMLSchemaName].Value))
                .ToArray();
        }

        private void ShowMails()
        {
            var folder = explorer.CurrentFolder;
            var fields = Fields(folder);
            var selected = explorer.Selection.Cast<object>().ToList();
            mails.BeginUpdate();
            mails.Items.Clear();
            mails.Columns.Clear();
            mails.Columns.Add("Subject", 300);
            mails.Columns.Add("From", 140);
            mails.Columns.Add("Received", 120);
            foreach (var field in fields) mails.Columns.Add(field.ColumnFormat.Label, 220);
            foreach (var mail in folder.Items.OfType<Outlook.MailItem>().OrderByDescending(m => m.ReceivedTime))
            {
                mails.Items.Add(new ListViewItem(Row(mail, fields)) { Tag = mail, Selected = selected.Contains(mail) });
            }
            mails.EndUpdate();
        }

        /// <summary>Shows what the add-in changed: ribbon state, new mails, new columns and tags.</summary>
        private void RefreshView()
        {
            foreach (var pair in ribbonButtons)
            {
                // A button shows whenever some visible group holds it. Neither its tab's Visible
                // nor its own Visible is read here, though Office hides a tab or control whose
                // Visible is false.
                pair.Key.Visible = AddIn.Ribbons.SelectMany(r => r.Tabs).SelectMany(t => t.Groups).Any(g => g.Visible && g.Items.Contains(pair.Value));
                var toggle = pair.Value as RibbonToggleButton;
                if (toggle != null)
                {
                    ((CheckBox)pair.Key).Checked = toggle.Checked;
                    pair.Key.BackColor = toggle.Checked ? SystemColors.ControlDark : SystemColors.Control;
                }
            }
            var fields = Fields(explorer.CurrentFolder);
            if (mails.Columns.Count != 3 + fields.Count || mails.Items.Count != explorer.CurrentFolder.Items.Count)
            {
                ShowMails();
                return;
            }
            foreach (ListViewItem item in mails.Items)
            {
                var row = Row((Outlook.MailItem)item.Tag, fields);
                for (int i = 0; i < row.Length; i++)
                {
                    if (item.SubItems[i].Text != row[i]) item.SubItems[i].Text = row[i];
                }
            }
        }

        /// <summary>What Outlook offers when mails are dragged: a FILEGROUPDESCRIPTORA naming a .msg per mail.</summary>
        private MemoryStream FileGroupDescriptor()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(explorer.Selection.Count);
            foreach (Outlook.MailItem mail in explorer.Selection)
            {
                writer.Write(new byte[72]);
                var name = Encoding.Default.GetBytes(mail.Subject + ".msg");
                writer.Write(name, 0, Math.Min(name.Length, 259));
                writer.Write(new byte[260 - Math.Min(name.Length, 259)]);
            }
            stream.Position = 0;
            return stream;
        }
    }
}
