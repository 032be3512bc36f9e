using PMPro.OutlookPluginDesktop.Classes;
using RalsaVik.ObjectOutlook;

namespace PMPro.OutlookPluginDesktop
{
    /// <summary>
    /// The signed-in user, and the settings kept in HKCU\PMProKeys: historical sync and the service
    /// address.
    /// </summary>
    public static class GlobalData
    {
        /// <summary>Null until a login succeeds.</summary>
        public static OutlookUser User { get; set; }

        public static bool SyncHistoricalEmails
        {
            get { return bool.Parse(Utils.GetRegistryKey("SyncHistoricalEmails", "False")); }
            set { Utils.SaveRegistryKey("SyncHistoricalEmails", value.ToString()); }
        }

        public static int NoOfDaysOfHistoricalEmailsToSync
        {
            get { return int.Parse(Utils.GetRegistryKey("NoOfDaysOfHistoricalEmailsToSync", "30")); }
            set { Utils.SaveRegistryKey("NoOfDaysOfHistoricalEmailsToSync", value.ToString()); }
        }

        /// <summary>
        /// Base address of the service; Proxy adds "/OutlookBL.svc". The default is the service
        /// stand-in's loopback address.
        /// </summary>
        public static string ServiceUrl
        {
            get { return Utils.GetRegistryKey("ServiceUrl", "http://localhost:8733/PMPro"); }
            set { Utils.SaveRegistryKey("ServiceUrl", value); }
        }
    }
}
