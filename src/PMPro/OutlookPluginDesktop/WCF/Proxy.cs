using PMPro.OutlookPluginDesktop.Authentication;
using System;
using Contracts = RalsaVik.DataObjects.Outlook.Interfaces.ServiceContracts;
using PMPro.OutlookPluginDesktop.Classes;
using System.ServiceModel;
using System.Xml;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace PMPro.OutlookPluginDesktop.WCF
{
    /// <summary>
    /// Wraps one WCF channel for a contract. Dispose each instance so its channel and factory are
    /// closed or aborted.
    /// </summary>
    public class Proxy<TContract> : IDisposable where TContract : class
    {
        ChannelFactory<TContract> _channelFactory;
        TContract _channel;
        /// <summary>
        /// Static inside a generic type, so each TContract has its own Url. It must be an absolute
        /// base address set before construction, or construction throws.
        /// </summary>
        public static string Url { get; set; }

        public Proxy()
        {
            Binding binding = BuildBinding();
            EndpointAddress remoteAddress = BuildEndpoint(Proxy<TContract>.Url);

            _channelFactory = new ChannelFactory<TContract>(binding, remoteAddress);
            // Windows sends the signed-in user for Negotiate by itself; Mono's HTTP channel refuses
            // Negotiate unless a user name is given, so the same user is named here.
            _channelFactory.Credentials.UserName.UserName = Environment.UserName;

            // Only IOutlookBL contracts get the headers. The token is read once here, so a proxy
            // built before login sends an empty one.
            if (typeof(Contracts.IOutlookBL).IsAssignableFrom(typeof(TContract)))
            {
                var authToken = GlobalData.User == null ? "" : GlobalData.User.AuthToken;
                var customBehaviour = new AuthorizationClientBehaviour(authToken);
                _channelFactory.Endpoint.Behaviors.Add(customBehaviour);
            }
        }

        Binding BuildBinding()
        {
            CustomBinding binding = new CustomBinding();
            binding.Name = "custom1";

            binding.CloseTimeout = TimeSpan.FromMinutes(10);
            binding.OpenTimeout = TimeSpan.FromMinutes(1);
            binding.ReceiveTimeout = TimeSpan.FromMinutes(10);
            binding.SendTimeout = TimeSpan.FromMinutes(10);

            XmlDictionaryReaderQuotas readerQuotas = new XmlDictionaryReaderQuotas();
            // Limits are raised to the maximum so large result sets are not rejected by default
            // reader quotas.
            readerQuotas.MaxDepth = 128;
            readerQuotas.MaxStringContentLength = Int32.MaxValue;
            readerQuotas.MaxArrayLength = Int32.MaxValue;
            readerQuotas.MaxBytesPerRead = Int32.MaxValue;
            readerQuotas.MaxNameTableCharCount = Int32.MaxValue;

            var encoding = new BinaryMessageEncodingBindingElement();
            encoding.ReaderQuotas = readerQuotas;

            // An https address gets an encrypting transport, so credentials and documents cross the
            // network only encrypted; plain http stays for a service that offers nothing else.
            HttpTransportBindingElement transport = Proxy<TContract>.Url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)
                ? new HttpsTransportBindingElement() : new HttpTransportBindingElement();
            transport.AuthenticationScheme = System.Net.AuthenticationSchemes.Negotiate;
            transport.MaxBufferPoolSize = Int32.MaxValue;
            transport.MaxBufferSize = Int32.MaxValue;
            transport.MaxReceivedMessageSize = Int32.MaxValue;

            // Order matters: the encoder must come before the transport, which has to be the last
            // element.
            binding.Elements.Add(encoding);
            binding.Elements.Add(transport);

            return binding;
        }

        EndpointAddress BuildEndpoint(string url)
        {
			Type type = typeof(TContract);
			// Drops the interface's leading letter: IOutlookBL maps to Url + "/OutlookBL.svc".
			string service = type.Name.Substring(1);
			string path = url + "/" + service + ".svc";

			var uri = new Uri(path);
            return new EndpointAddress(uri);
        }


        public void Execute(Action<TContract> action)
        {
            action(Channel);
        }

        public TResult Execute<TResult>(Func<TContract, TResult> function)
        {
            return function(Channel);
        }

        TContract Channel
        {
            get
            {
                // Created on first use, then reused by every Execute call on this proxy.
                if (_channel == null)
                {
                    _channel = _channelFactory.CreateChannel();
                }
                return _channel;
            }
        }

        public void Dispose()
        {
            try
            {
                if (_channel != null)
                {
                    IClientChannel channel = _channel as IClientChannel;
                    // A faulted channel cannot be closed cleanly, so it is aborted instead.
                    if (channel.State == CommunicationState.Faulted)
					{
						channel.Abort();
                    }
                    else
                    {
                        channel.Close();
                    }
                }
                _channelFactory.Close();
            }
            catch (Exception ex) when (ex is CommunicationException || ex is TimeoutException)
            {
                // A close that fails or times out would leave the connection held, so it is aborted.
                if (_channel != null)
                {
                    ((IClientChannel)_channel).Abort();
                }
                _channelFactory.Abort();
            }
            finally
            {
                // Cleared even when Close throws, so the channel is not reused after a failed
                // shutdown.
                _channel = null;
                GC.SuppressFinalize(this);
            }
        }
    }
}
