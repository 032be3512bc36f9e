/*
 * Plain record of a user: id, auth token, database id and name.
 */
namespace RalsaVik.ObjectOutlook
{
    public class OutlookUser
    {
        public int RecordID { get; set; }
        public string AuthToken { get; set; }
        public int DBID { get; set; }
        public string DBName { get; set; }
    }
}
