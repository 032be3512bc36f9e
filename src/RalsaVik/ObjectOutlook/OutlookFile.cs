namespace RalsaVik.ObjectOutlook
{
    /// <summary>
    /// Plain data holder for one practice file: record key, file number and matter details.
    /// </summary>
    public class OutlookFile
    {
        public int RecordId { get; set; }
        public string FileNumber { get; set; }
        public string MatterDetails { get; set; }
    }
}
