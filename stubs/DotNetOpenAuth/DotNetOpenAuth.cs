// Stand-in for DotNetOpenAuth (OAuth 1.0a consumer) and its sample InMemoryTokenManager: holds only the
// members this project calls (010 Connector/*). The service provider cannot be reached from here: every
// call that would send a message to it fails as a network failure does (ProtocolException over WebException).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using DotNetOpenAuth.Messaging;
using DotNetOpenAuth.OAuth.ChannelElements;
using DotNetOpenAuth.OAuth.Messages;

namespace DotNetOpenAuth.Messaging
{
    [Flags]
    public enum HttpDeliveryMethods { None = 0, AuthorizationHeaderRequest = 1, PostRequest = 2, GetRequest = 4 }

    public class MessageReceivingEndpoint
    {
        public MessageReceivingEndpoint(string locationUri, HttpDeliveryMethods method)
            : this(new Uri(locationUri), method)
        {
        }

        public MessageReceivingEndpoint(Uri locationUri, HttpDeliveryMethods method)
        {
            Location = locationUri;
            AllowedMethods = method;
        }

        public Uri Location { get; private set; }
        public HttpDeliveryMethods AllowedMethods { get; private set; }
    }

    public interface ITamperProtectionChannelBindingElement
    {
    }

    public class ProtocolException : Exception
    {
        public ProtocolException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>The service provider's answer; none is ever received here.</summary>
    public abstract class IncomingWebResponse : IDisposable
    {
        public abstract TextReader GetResponseReader();
        public abstract void Dispose();
    }
}

namespace DotNetOpenAuth.OAuth.ChannelElements
{
    public interface IConsumerTokenManager
    {
        string ConsumerKey { get; }
        string ConsumerSecret { get; }
        string GetTokenSecret(string token);
    }

    public class HmacSha1SigningBindingElement : ITamperProtectionChannelBindingElement
    {
    }
}

namespace DotNetOpenAuth.OAuth.Messages
{
    public class AuthorizedTokenResponse
    {
        public string AccessToken { get; internal set; }
    }
}

namespace DotNetOpenAuth.OAuth
{
    public enum ProtocolVersion { V10, V10a }

    public class ServiceProviderDescription
    {
        public MessageReceivingEndpoint RequestTokenEndpoint { get; set; }
        public MessageReceivingEndpoint UserAuthorizationEndpoint { get; set; }
        public MessageReceivingEndpoint AccessTokenEndpoint { get; set; }
        public ITamperProtectionChannelBindingElement[] TamperProtectionElements { get; set; }
        public ProtocolVersion ProtocolVersion { get; set; }
    }

    public class DesktopConsumer
    {
        public DesktopConsumer(ServiceProviderDescription serviceDescription, IConsumerTokenManager tokenManager)
        {
            if (serviceDescription == null) throw new ArgumentNullException("serviceDescription");
            if (tokenManager == null) throw new ArgumentNullException("tokenManager");
            ServiceProvider = serviceDescription;
            TokenManager = tokenManager;
        }

        public ServiceProviderDescription ServiceProvider { get; private set; }
        public IConsumerTokenManager TokenManager { get; private set; }

        /// <summary>
        /// This stub sends nothing, so it ignores its arguments, never assigns requestToken and
        /// never returns a URI. The library's DesktopConsumer sends the request-token message with
        /// these parameters and gives back the user-authorization URI. The same holds for
        /// ProcessUserAuthorization and PrepareAuthorizedRequestAndSend, which here never use the
        /// token, the verifier or the endpoint's delivery method.
        /// </summary>
        public Uri RequestUserAuthorization(IDictionary<string, string> requestParameters, IDictionary<string, string> redirectParameters, out string requestToken)
        {
            throw Unreachable(ServiceProvider.RequestTokenEndpoint);
        }

        public AuthorizedTokenResponse ProcessUserAuthorization(string requestToken, string verifier)
        {
            throw Unreachable(ServiceProvider.AccessTokenEndpoint);
        }

        public IncomingWebResponse PrepareAuthorizedRequestAndSend(MessageReceivingEndpoint endpoint, string accessToken)
        {
            throw Unreachable(endpoint);
        }

        private static ProtocolException Unreachable(MessageReceivingEndpoint endpoint)
        {
            string host = endpoint != null ? endpoint.Location.Host : "";
            var failure = new WebException("Unable to connect to the remote server " + host, WebExceptionStatus.ConnectFailure);
            return new ProtocolException("Error occurred while sending a direct message or getting the response.", failure);
        }
    }
}

namespace DotNetOpenAuth.Samples.OAuthConsumerWpf
{
    /// <summary>Keeps the consumer key and secret and the token secrets in memory.</summary>
    public class InMemoryTokenManager : IConsumerTokenManager
    {
        private readonly Dictionary<string, string> tokensAndSecrets = new Dictionary<string, string>();

        public string ConsumerKey { get; set; }
        public string ConsumerSecret { get; set; }

        public string GetTokenSecret(string token)
        {
            return tokensAndSecrets[token];
        }

        public void SetTokenSecretWithoutLogin(string token, string secret)
        {
            tokensAndSecrets[token] = secret;
        }
    }
}
