/*
 * Plain record of a fee earner: its id and display text.
 */
namespace RalsaVik.ObjectOutlook
{
    public class OutlookFeeEarner
    {
        public int RecordID { get; set; }
        public string Display { get; set; }
    }
}
