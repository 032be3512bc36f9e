using System;
using System.Collections.Generic;
using System.Data;
using RalsaVik.DataObjects.Global;
using RalsaVik.ObjectOutlook;
using System.ServiceModel;

namespace RalsaVik.DataObjects.Outlook.Interfaces.ServiceContracts
{
    /// <summary>
    /// Defines the service operations the client calls through its proxy. Every member is a WCF
    /// operation, and the interface also inherits IDisposable.
    /// </summary>
    [ServiceContract()]
    public interface IOutlookBL : IProService, IDisposable
    {
        [OperationContract()]
        List<OutlookDB> GetUserDatabases(string username, string password);
        [OperationContract()]
        OutlookUser Authenticate(string username, string password, int dbid);
        [OperationContract()]
        List<OutlookFile> SearchFiles(int user, string text, bool includeClosedFiles, int feeEarnerID, string email);
        /// <summary>
        /// The client passes the mail's Subject + EntryID as emailGUID, and zipped .msg bytes whose
        /// document name ends in ".msg.zip".
        /// </summary>
        [OperationContract()]
        void LinkOutlookEmailToFile(int fileID, int userID, string title, string description, string documentName, byte[] document, string emailGUID, string sentOrReceived);
        [OperationContract()]
        string GetFileNumberThatEmailIsLinkedTo(string outlookID);
        [OperationContract()]
        List<OutlookFeeEarner> GetOutlookFeeEarners();
        /// <summary>
        /// The client reads columns named EL_OutlookId, LinkedFileDetails and EL_FileId from this
        /// table, casting EL_FileId to int.
        /// </summary>
        [OperationContract()]
        DataTable GetAllLinkedEmailIDs();
        /// <summary>
        /// The client treats a returned RecordId of 0 as "no such file".
        /// </summary>
        [OperationContract()]
        OutlookFile GetOutlookFileFromFileNumber(string fileNumber);
    }
}
