/*
 * Registers the token's AuthorizationInspector with each client runtime that WCF builds for the
 * endpoint. The binding, dispatch and validation hooks are empty, so the behaviour changes nothing
 * on the service side.
 */
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace PMPro.OutlookPluginDesktop.Authentication
{
    /// <summary>
    /// Adds an AuthorizationInspector carrying the user's token to each client channel of the
    /// endpoint.
    /// </summary>
    public class AuthorizationClientBehaviour : IEndpointBehavior
    {
        private readonly string _authToken;

        public AuthorizationClientBehaviour(string authToken)
        {
            _authToken = authToken;
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // The token is read-only and fixed at construction, so another token needs a new
            // behaviour. A new inspector is added every time WCF applies the behaviour to a client
            // runtime.
            clientRuntime.MessageInspectors.Add(new AuthorizationInspector(_authToken));
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
