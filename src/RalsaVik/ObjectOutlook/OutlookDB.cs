/*
 * Plain record of a database: its id, company code and name.
 */
namespace RalsaVik.ObjectOutlook
{
    public class OutlookDB
    {
        public int RecordID { get; set; }
        public string CompanyCode { get; set; }
        public string CompanyName { get; set; }
    }
}
