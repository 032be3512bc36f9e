/*
 * Lets WCF configuration attach AuthorizationClientBehaviour to an endpoint. A behaviour built
 * this way gets a null token argument, not the signed-in user's token.
 */
using System;
using System.ServiceModel.Configuration;

namespace PMPro.OutlookPluginDesktop.Authentication
{
    public class AuthorizationBehaviourExtension : BehaviorExtensionElement
    {
        public override Type BehaviorType
        {
            get { return typeof(AuthorizationClientBehaviour); }
        }

        protected override object CreateBehavior()
        {
            return new AuthorizationClientBehaviour(null);
        }
    }
}
