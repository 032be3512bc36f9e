/*
 * Adds three headers to each outgoing WCF request from a client: the auth token, the add-in
 * assembly's version, and a fixed "True" flag marking the call as coming from the add-in. The
 * version is read from the assembly once and cached in a static field shared by every inspector.
 * Replies pass through unchanged.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace PMPro.OutlookPluginDesktop.Authentication
{
    public class AuthorizationInspector : IClientMessageInspector
    {
        protected const string AuthorizationHeaderKey = "Authorization";
        protected const string XSystemVersionKey = "X-System-Version";
        protected const string XFromAddinKey = "X-From-Addin";

        public string AuthToken { get; set; }

        public AuthorizationInspector(string authToken)
        {
            this.AuthToken = authToken;
        }

        protected string SystemVersion
        {
            get
            {
                if (Version == null)
                {
                    Version = typeof(OutlookRibbon).Assembly.GetName().Version.ToString();
                }
                return Version;
            }
        }

        static string Version = null;

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            // Each header uses an empty namespace, so the service finds these headers by name
            // alone.
            var authHeader = new MessageHeader<string>(AuthToken).GetUntypedHeader(AuthorizationHeaderKey, "");
            var xSystemVersion = new MessageHeader<string>(SystemVersion).GetUntypedHeader(XSystemVersionKey, "");
            var xFromAddin = new MessageHeader<string>("True").GetUntypedHeader(XFromAddinKey, "");
            request.Headers.Add(authHeader);
            request.Headers.Add(xSystemVersion);
            request.Headers.Add(xFromAddin);
            // Returns null because AfterReceiveReply does nothing and needs no correlation state.
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }
    }
}
