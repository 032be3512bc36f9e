// Stand-in for the PM Pro service (OutlookBL.svc), a server that can't be had here: a small WCF service
// with Proxy's binding (binary encoding over HTTP, Anonymous instead of Windows sign-in) that does the
// real work on its own data file (data.xml: databases, users, fee earners and files) and keeps the
// email links in memory while it runs.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using RalsaVik.ObjectOutlook;

namespace PMProService
{
    /// <summary>
    /// IOutlookBL's operations under its contract name. Mono's ServiceHost recurses without end on a
    /// contract that inherits IDisposable, so the service implements this copy instead.
    /// </summary>
    [ServiceContract(Name = "IOutlookBL")]
    public interface IOutlookBLService
    {
        [OperationContract]
        List<OutlookDB> GetUserDatabases(string username, string password);
        [OperationContract]
        OutlookUser Authenticate(string username, string password, int dbid);
        [OperationContract]
        List<OutlookFile> SearchFiles(int user, string text, bool includeClosedFiles, int feeEarnerID, string email);
        [OperationContract]
        void LinkOutlookEmailToFile(int fileID, int userID, string title, string description, string documentName, byte[] document, string emailGUID, string sentOrReceived);
        [OperationContract]
        string GetFileNumberThatEmailIsLinkedTo(string outlookID);
        [OperationContract]
        List<OutlookFeeEarner> GetOutlookFeeEarners();
        [OperationContract]
        DataTable GetAllLinkedEmailIDs();
        [OperationContract]
        OutlookFile GetOutlookFileFromFileNumber(string fileNumber);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
    public class OutlookBL : IOutlookBLService
    {
        public const string DefaultAddress = "http://localhost:8733/PMPro/OutlookBL.svc";
        private readonly XElement data;
        // Issued tokens: the user's database for each.
        private readonly Dictionary<string, XElement> sessions = new Dictionary<string, XElement>();

        public OutlookBL(string dataPath)
        {
            data = XDocument.Load(dataPath).Root;
        }

        public static void Main(string[] args)
        {
            var host = Start(args.Length > 0 ? args[0] : DefaultAddress, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.xml"));
            Console.WriteLine("PM Pro service stand-in listening at " + host.BaseAddresses[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public static ServiceHost Start(string address, string dataPath)
        {
            var encoding = new BinaryMessageEncodingBindingElement { ReaderQuotas = XmlDictionaryReaderQuotas.Max };
            var transport = new HttpTransportBindingElement { MaxReceivedMessageSize = int.MaxValue, MaxBufferSize = int.MaxValue };
            var host = new ServiceHost(new OutlookBL(dataPath), new Uri(address));
            host.AddServiceEndpoint(typeof(IOutlookBLService), new CustomBinding(encoding, transport), "");
            host.Open();
            return host;
        }

        private XElement User(string username, string password)
        {
            return data.Elements("User").FirstOrDefault(u => (string)u.Attribute("Name") == username && (string)u.Attribute("Password") == password);
        }

        private IEnumerable<XElement> Databases(XElement user)
        {
            var ids = ((string)user.Attribute("Databases")).Split(' ');
            return data.Elements("Database").Where(d => ids.Contains((string)d.Attribute("Id")));
        }

        /// <summary>The database of the token in the Authorization header; any other call is refused.</summary>
        private XElement Database()
        {
            var headers = OperationContext.Current.IncomingMessageHeaders;
            int index = headers.FindHeader("Authorization", "");
            XElement database;
            if (index < 0 || !sessions.TryGetValue(headers.GetHeader<string>(index) ?? "", out database))
                throw new FaultException("Not signed in.");
            return database;
        }

        private static OutlookFile ToOutlookFile(XElement file)
        {
            return new OutlookFile { RecordId = (int)file.Attribute("Id"), FileNumber = (string)file.Attribute("Number"), MatterDetails = (string)file.Attribute("Matter") };
        }

        private static bool Contains(XElement file, string attribute, string text)
        {
            return ((string)file.Attribute(attribute) ?? "").IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private XElement LinkedFile(XElement database, string outlookID)
        {
            var link = database.Elements("Link").FirstOrDefault(l => string.Equals((string)l.Attribute("OutlookId"), outlookID, StringComparison.OrdinalIgnoreCase));
            return link == null ? null : database.Elements("File").First(f => (string)f.Attribute("Id") == (string)link.Attribute("File"));
        }

        public List<OutlookDB> GetUserDatabases(string username, string password)
        {
            var user = User(username, password);
            if (user == null) return new List<OutlookDB>();
            return Databases(user).Select(d => new OutlookDB { RecordID = (int)d.Attribute("Id"), CompanyCode = (string)d.Attribute("Code"), CompanyName = (string)d.Attribute("Name") }).ToList();
        }

        public OutlookUser Authenticate(string username, string password, int dbid)
        {
            var user = User(username, password);
            var database = user == null ? null : Databases(user).FirstOrDefault(d => (int)d.Attribute("Id") == dbid);
            if (database == null) return null;
            var token = Guid.NewGuid().ToString("N");
            sessions[token] = database;
            return new OutlookUser { RecordID = (int)user.Attribute("Id"), AuthToken = token, DBID = dbid, DBName = (string)database.Attribute("Name") };
        }

        public List<OutlookFile> SearchFiles(int user, string text, bool includeClosedFiles, int feeEarnerID, string email)
        {
            text = text ?? "";
            return Database().Elements("File")
                .Where(f => Contains(f, "Number", text) || Contains(f, "Name", text) || Contains(f, "Matter", text) || Contains(f, "Email", text))
                .Where(f => includeClosedFiles || (bool?)f.Attribute("Closed") != true)
                .Where(f => feeEarnerID == 0 || (int)f.Attribute("FeeEarner") == feeEarnerID)
                .Where(f => string.IsNullOrEmpty(email) || string.Equals((string)f.Attribute("Email"), email, StringComparison.OrdinalIgnoreCase))
                .Select(ToOutlookFile).ToList();
        }

        /// <summary>Keeps the link of this email key, replacing an earlier one.</summary>
        public void LinkOutlookEmailToFile(int fileID, int userID, string title, string description, string documentName, byte[] document, string emailGUID, string sentOrReceived)
        {
            var database = Database();
            var file = database.Elements("File").FirstOrDefault(f => (int)f.Attribute("Id") == fileID);
            if (file == null) throw new FaultException("No file has the ID " + fileID + ".");
            database.Elements("Link").Where(l => string.Equals((string)l.Attribute("OutlookId"), emailGUID, StringComparison.OrdinalIgnoreCase)).Remove();
            database.Add(new XElement("Link", new XAttribute("OutlookId", emailGUID), new XAttribute("File", fileID)));
            Console.WriteLine("Linked to {0}: {1} ({2} bytes, {3})", file.Attribute("Number").Value, documentName, document.Length, sentOrReceived);
        }

        public string GetFileNumberThatEmailIsLinkedTo(string outlookID)
        {
            var file = LinkedFile(Database(), outlookID);
            return file == null ? "" : (string)file.Attribute("Number");
        }

        public List<OutlookFeeEarner> GetOutlookFeeEarners()
        {
            return Database().Elements("FeeEarner").Select(f => new OutlookFeeEarner { RecordID = (int)f.Attribute("Id"), Display = (string)f.Attribute("Display") }).ToList();
        }

        public DataTable GetAllLinkedEmailIDs()
        {
            var database = Database();
            var table = new DataTable("LinkedEmails");
            table.Columns.Add("EL_OutlookId", typeof(string));
            table.Columns.Add("LinkedFileDetails", typeof(string));
            table.Columns.Add("EL_FileId", typeof(int));
            foreach (var link in database.Elements("Link"))
            {
                var file = LinkedFile(database, (string)link.Attribute("OutlookId"));
                table.Rows.Add((string)link.Attribute("OutlookId"), "[" + file.Attribute("Number").Value + "]  " + file.Attribute("Matter").Value, (int)file.Attribute("Id"));
            }
            return table;
        }

        public OutlookFile GetOutlookFileFromFileNumber(string fileNumber)
        {
            var file = Database().Elements("File").FirstOrDefault(f => string.Equals((string)f.Attribute("Number"), fileNumber, StringComparison.OrdinalIgnoreCase));
            return file == null ? new OutlookFile() : ToOutlookFile(file);
        }
    }
}
