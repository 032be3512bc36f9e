// Stand-in for Outlook's object model (Microsoft.Office.Interop.Outlook), which no registry serves:
// only the types and members the add-in and the stand-in Outlook window call, kept in memory and read
// from a small mailbox file (see README.md). Outlook's own rules are kept where the add-in relies on
// them: Selection is 1-based, a missing ViewField throws, a mail's Parent is its Folder, Restrict
// filters on "[ReceivedTime] > 'date'", conversations follow who replied to whom.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType { olMailItem = 0, olAppointmentItem = 1 }
    public enum OlUserPropertyType { olText = 1 }
    public enum OlAddressEntryUserType { olExchangeUserAddressEntry = 0, olExchangeRemoteUserAddressEntry = 5, olSmtpAddressEntry = 30 }
    public delegate void ApplicationEvents_11_NewMailExEventHandler(string EntryIDCollection);
    public delegate void ExplorerEvents_10_FolderSwitchEventHandler();

    public class Application
    {
        private readonly Explorer explorer;

        /// <summary>Opens the mailbox file: folders, mails, and mails that have not arrived yet.</summary>
        public Application(string mailboxPath)
        {
            Session = new NameSpace(this, XDocument.Load(mailboxPath).Root);
            explorer = new Explorer(Session);
        }

        public NameSpace Session { get; private set; }
        public event ApplicationEvents_11_NewMailExEventHandler NewMailEx;
        public Explorer ActiveExplorer() { return explorer; }

        internal void RaiseNewMailEx(string entryIDs)
        {
            if (NewMailEx != null) NewMailEx(entryIDs);
        }
    }

    public class NameSpace
    {
        private readonly Application application;
        private readonly List<MailItem> notArrived = new List<MailItem>();

        internal NameSpace(Application application, XElement mailbox)
        {
            this.application = application;
            DefaultStore = new Store();
            DefaultStore.Root = new Folder(DefaultStore, "Mailbox", OlItemType.olMailItem);
            foreach (var element in mailbox.Elements("Folder")) Load(DefaultStore.Root, element);
            foreach (var mail in DefaultStore.Mails)
            {
                var replyTo = (string)mail.Source.Attribute("ReplyTo");
                if (replyTo != null) mail.RepliesTo = DefaultStore.Mails.First(m => m.EntryID == replyTo);
            }
        }

        public Store DefaultStore { get; private set; }

        public object GetItemFromID(string entryID)
        {
            var mail = DefaultStore.Mails.FirstOrDefault(m => m.EntryID == entryID && m.Parent != null);
            // Outlook throws a COM exception here instead. Mails that have not arrived have no
            // Parent and are not found.
            if (mail == null) throw new ArgumentException("No item has the EntryID " + entryID);
            return mail;
        }

        /// <summary>Delivers the mails marked as not yet arrived into the Inbox and raises NewMailEx.</summary>
        public void SendAndReceive(bool showProgressDialog)
        {
            if (notArrived.Count == 0) return;
            var inbox = DefaultStore.Root.Folders.First(f => f.Name == "Inbox");
            var arrived = notArrived.ToList();
            notArrived.Clear();
            foreach (var mail in arrived)
            {
                mail.ReceivedTime = DateTime.Now;
                mail.Parent = inbox;
                inbox.Contents.Add(mail);
            }
            application.RaiseNewMailEx(string.Join(",", arrived.Select(m => m.EntryID)));
        }

        private void Load(MAPIFolder parent, XElement element)
        {
            var folder = new Folder(DefaultStore, (string)element.Attribute("Name"),
                (string)element.Attribute("Items") == "Appointment" ? OlItemType.olAppointmentItem : OlItemType.olMailItem);
            parent.Folders.Add(folder);
            foreach (var child in element.Elements("Folder")) Load(folder, child);
            foreach (var source in element.Elements("Mail"))
            {
                var mail = new MailItem(source);
                DefaultStore.Mails.Add(mail);
                if ((bool?)source.Attribute("NotArrived") == true)
                {
                    notArrived.Add(mail);
                }
                else
                {
                    mail.Parent = folder;
                    folder.Contents.Add(mail);
                }
            }
        }
    }

    public class Store
    {
        internal readonly List<MailItem> Mails = new List<MailItem>();
        internal MAPIFolder Root;
        /// <summary>
        /// This stub always returns true, whereas Outlook reports whether the store supports
        /// conversations.
        /// </summary>
        public bool IsConversationEnabled { get { return true; } }
        public MAPIFolder GetRootFolder() { return Root; }
    }

    public abstract class MAPIFolder
    {
        internal readonly List<object> Contents = new List<object>();

        protected MAPIFolder(Store store, string name, OlItemType defaultItemType)
        {
            Store = store;
            Name = name;
            DefaultItemType = defaultItemType;
            Folders = new Folders();
            CurrentView = new TableView();
        }

        public string Name { get; private set; }
        public OlItemType DefaultItemType { get; private set; }
        public Store Store { get; private set; }
        public Folders Folders { get; private set; }
        public View CurrentView { get; private set; }
        public Items Items { get { return new Items(Contents); } }
    }

    public class Folder : MAPIFolder
    {
        internal Folder(Store store, string name, OlItemType defaultItemType) : base(store, name, defaultItemType) { }
    }

    public class Folders : List<MAPIFolder> { }

    public class Items : List<object>
    {
        internal Items(IEnumerable<object> items) : base(items) { }

        /// <summary>Takes the one form of filter the add-in uses: "[ReceivedTime] > 'date'".</summary>
        public Items Restrict(string filter)
        {
            var match = Regex.Match(filter, @"^\[ReceivedTime\] > '(.+)'$");
            if (!match.Success) throw new ArgumentException("Cannot parse the filter " + filter);
            var after = DateTime.Parse(match.Groups[1].Value, CultureInfo.CurrentCulture);
            return new Items(this.OfType<MailItem>().Where(m => m.ReceivedTime > after));
        }
    }

    public class Selection : IEnumerable
    {
        internal readonly List<object> Items = new List<object>();
        public int Count { get { return Items.Count; } }
        /// <summary>1-based, as in Outlook.</summary>
        public object this[int index] { get { return Items[index - 1]; } }
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }
    }

    public class Explorer
    {
        private MAPIFolder currentFolder;

        internal Explorer(NameSpace session)
        {
            Session = session;
            Selection = new Selection();
            currentFolder = session.DefaultStore.Root.Folders.First();
        }

        public NameSpace Session { get; private set; }
        public Selection Selection { get; private set; }
        public event ExplorerEvents_10_FolderSwitchEventHandler FolderSwitch;

        /// <summary>Setting it switches folders: the selection empties and FolderSwitch is raised.</summary>
        public MAPIFolder CurrentFolder
        {
            get { return currentFolder; }
            set
            {
                currentFolder = value;
                ClearSelection();
                if (FolderSwitch != null) FolderSwitch();
            }
        }

        public void ClearSelection() { Selection.Items.Clear(); }
        public void AddToSelection(object item) { Selection.Items.Add(item); }
    }

    public class Inspector { }

    public class View
    {
        /// <summary>
        /// This stub's Save does nothing, so nothing persists, unlike Outlook, where Save stores
        /// the view's changes.
        /// </summary>
        public void Save() { }
    }

    public class TableView : View
    {
        public TableView() { ViewFields = new ViewFields(); }
        public ViewFields ViewFields { get; private set; }
    }

    public class ViewFields : List<ViewField>
    {
        /// <summary>Throws for a field the view does not hold, as Outlook does.</summary>
        public ViewField this[string propertyName]
        {
            get
            {
                var field = Find(f => f.ViewXMLSchemaName == propertyName);
                if (field == null) throw new ArgumentException("The view has no field " + propertyName);
                return field;
            }
        }

        public ViewField Add(string propertyName)
        {
            var field = new ViewField { ViewXMLSchemaName = propertyName, ColumnFormat = new ColumnFormat { Label = propertyName } };
            Add(field);
            return field;
        }
    }

    public class ViewField
    {
        public string ViewXMLSchemaName { get; internal set; }
        public ColumnFormat ColumnFormat { get; internal set; }
    }

    public class ColumnFormat
    {
        public string Label { get; set; }
    }

    public class UserProperties : List<UserProperty>
    {
        /// <summary>null for a property the item does not have.</summary>
        public UserProperty this[string name] { get { return Find(p => p.Name == name); } }

        /// <summary>
        /// This stub ignores the type argument and starts every value as an empty string.
        /// </summary>
        public UserProperty Add(string name, OlUserPropertyType type)
        {
            var property = new UserProperty { Name = name, Value = "" };
            Add(property);
            return property;
        }
    }

    public class UserProperty
    {
        public string Name { get; internal set; }
        public dynamic Value { get; set; }
    }

    public class AddressEntry
    {
        internal string SmtpAddress;
        public OlAddressEntryUserType AddressEntryUserType { get; internal set; }

        public ExchangeUser GetExchangeUser()
        {
            return AddressEntryUserType == OlAddressEntryUserType.olSmtpAddressEntry ? null : new ExchangeUser { PrimarySmtpAddress = SmtpAddress };
        }
    }

    public class ExchangeUser
    {
        public string PrimarySmtpAddress { get; internal set; }
    }

    public class MailItem
    {
        internal readonly XElement Source;
        internal MailItem RepliesTo;

        /// <summary>
        /// From a Mail element: Id, Subject, From, Email (SMTP), Exchange (the sender's Exchange
        /// address, when sent through Exchange), Body, DaysAgo, ReceivedBy (empty for sent mail),
        /// ReplyTo (the Id of the mail it answers) and NotArrived.
        /// </summary>
        internal MailItem(XElement source)
        {
            Source = source;
            EntryID = (string)source.Attribute("Id");
            Subject = (string)source.Attribute("Subject") ?? "";
            Body = (string)source.Attribute("Body") ?? "";
            SenderName = (string)source.Attribute("From") ?? "";
            ReceivedByName = (string)source.Attribute("ReceivedBy") ?? "";
            ReceivedTime = DateTime.Now.AddDays(-((double?)source.Attribute("DaysAgo") ?? 0));
            var exchange = (string)source.Attribute("Exchange");
            SenderEmailAddress = exchange ?? (string)source.Attribute("Email") ?? "";
            Sender = new AddressEntry
            {
                SmtpAddress = (string)source.Attribute("Email"),
                AddressEntryUserType = exchange == null ? OlAddressEntryUserType.olSmtpAddressEntry : OlAddressEntryUserType.olExchangeUserAddressEntry
            };
            UserProperties = new UserProperties();
        }

        public string EntryID { get; private set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string SenderName { get; private set; }
        public string SenderEmailAddress { get; private set; }
        public string ReceivedByName { get; private set; }
        public DateTime ReceivedTime { get; internal set; }
        public AddressEntry Sender { get; private set; }
        public UserProperties UserProperties { get; private set; }
        /// <summary>The folder that holds the mail.</summary>
        public object Parent { get; internal set; }

        /// <summary>
        /// This stub's Save does nothing, unlike Outlook, which writes the item's changes to the
        /// store; changes stay in memory only.
        /// </summary>
        public void Save() { }

        /// <summary>Writes the mail's headers and body to the path.</summary>
        public void SaveAs(string path)
        {
            File.WriteAllText(path, "From: " + SenderName + " <" + SenderEmailAddress + ">\r\nSubject: " + Subject
                + "\r\nDate: " + ReceivedTime.ToString("R") + "\r\n\r\n" + Body);
        }

        public Conversation GetConversation()
        {
            var root = this;
            while (root.RepliesTo != null) root = root.RepliesTo;
            return new Conversation(root, ((MAPIFolder)Parent).Store);
        }
    }

    /// <summary>One thread: its root mail and, under each mail, the arrived mails that reply to it.</summary>
    public class Conversation
    {
        private readonly MailItem root;
        private readonly Store store;

        internal Conversation(MailItem root, Store store)
        {
            this.root = root;
            this.store = store;
        }

        public SimpleItems GetRootItems()
        {
            var items = new SimpleItems();
            if (root.Parent != null) items.Add(root);
            return items;
        }

        public SimpleItems GetChildren(object item)
        {
            var items = new SimpleItems();
            items.AddRange(store.Mails.Where(m => m.RepliesTo == item && m.Parent != null));
            return items;
        }
    }

    public class SimpleItems : List<object> { }
}
