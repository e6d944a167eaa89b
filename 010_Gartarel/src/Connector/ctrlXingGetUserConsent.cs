/*
 * Runs an OAuth 1.0a consent flow inside an embedded browser. Run gets a request token and the
 * authorization page off the UI thread, then navigates the browser to that page. Page-load events
 * fade in the hint panel that matches the page shown. The PIN the user types is then exchanged for
 * an access token. Results go out through the public token fields and GotNewAccessToken, and
 * failures go out through StoppedWithError and ErrorMessage.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using System.Net;
using System.Reflection;

using mshtml;
using System.Threading.Tasks;

namespace Gartarel.Connector
{
	/// <summary>
	/// Interaktionslogik für ctrlXingGetUserConsent.xaml
	/// </summary>
	public partial class ctrlXingGetUserConsent : UserControl, IXingCtrl
	{
		/// <summary>
		/// Built by Run on a worker thread and reused by setVerifier. It stays null until Run's
		/// first task finishes, so an early PIN click throws, and the click handler reports that
		/// through HandleError.
		/// </summary>
		private DotNetOpenAuth.OAuth.DesktopConsumer consumer;
		private DotNetOpenAuth.Samples.OAuthConsumerWpf.InMemoryTokenManager tokenManager;
		private string requestToken;

		public string AccessToken;
		public string AccessTokenSecret;

		private string errorMessage = null;

		public event EventHandler GotNewAccessToken;
		public event EventHandler StoppedWithError;

		public ctrlXingGetUserConsent()
		{
			InitializeComponent();

			// Hide al user info texts initially
			HideAllInfos();
		}

		private void HideAllInfos()
		{
			XAMLTools.HideControl(infoAllow);
			XAMLTools.HideControl(infoEnterCode);
			XAMLTools.HideControl(infologin);
		}
		private void FadeOutAllInfos()
		{
			XAMLTools.FadeControl(false, infoAllow);
			XAMLTools.FadeControl(false, infoEnterCode);
			XAMLTools.FadeControl(false, infologin);
		}


		/// <summary>
		/// The message is stored and the event raised only when there is a subscriber; otherwise
		/// the error is only traced and ErrorMessage keeps its old value.
		/// </summary>
		private void HandleError(Exception ex)
		{
			BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.error);
			
			if(StoppedWithError != null)
			{
				errorMessage = ex.Message;
				StoppedWithError(this, new EventArgs());
			}
		}

		public void Run()
		{
			// Captured on the calling thread so the continuation can touch the WebBrowser; Run
			// therefore has to be called from the UI thread.
			var ui = TaskScheduler.FromCurrentSynchronizationContext();
			Task.Factory.StartNew(() =>
			{
				// TASK 1
				var settings = new DotNetOpenAuth.OAuth.ServiceProviderDescription
				{
					RequestTokenEndpoint = new DotNetOpenAuth.Messaging.MessageReceivingEndpoint("https://api.xing.com/v1/request_token", DotNetOpenAuth.Messaging.HttpDeliveryMethods.PostRequest),
					UserAuthorizationEndpoint = new DotNetOpenAuth.Messaging.MessageReceivingEndpoint("https://api.xing.com/v1/authorize", DotNetOpenAuth.Messaging.HttpDeliveryMethods.GetRequest),
					AccessTokenEndpoint = new DotNetOpenAuth.Messaging.MessageReceivingEndpoint("https://api.xing.com/v1/access_token", DotNetOpenAuth.Messaging.HttpDeliveryMethods.PostRequest),
					TamperProtectionElements = new DotNetOpenAuth.Messaging.ITamperProtectionChannelBindingElement[] { new DotNetOpenAuth.OAuth.ChannelElements.HmacSha1SigningBindingElement() },
					ProtocolVersion = DotNetOpenAuth.OAuth.ProtocolVersion.V10a
				};
				tokenManager = new DotNetOpenAuth.Samples.OAuthConsumerWpf.InMemoryTokenManager();
				tokenManager.ConsumerKey = XingController.ConsumerKey;
				tokenManager.ConsumerSecret = XingController.ConsumerSecret;
				consumer = new DotNetOpenAuth.OAuth.DesktopConsumer(settings, tokenManager);

				// Signs the request with HMAC-SHA1 using the consumer key and secret. The out
				// parameter delivers the request token that setVerifier needs later, and the
				// return value is the page the user must open.
				return consumer.RequestUserAuthorization(null, null, out requestToken).AbsoluteUri;

			}).ContinueWith(t =>
	{
				// TASK 2
				if (t.IsFaulted)
					HandleError(t.Exception.InnerException ?? t.Exception);
				else
					webBrowser.Navigate(t.Result);

				return t;

			}, ui);
		}


		/// <summary>
		/// Uses reflection to reach the private COM browser behind the WPF WebBrowser and sets its
		/// Silent property to suppress script error dialogs. If the field or its value is missing,
		/// it returns without doing anything.
		/// </summary>
		public void HideScriptErrors(WebBrowser wb, bool Hide)
		{
			FieldInfo fiComWebBrowser = typeof(WebBrowser).GetField(
					"_axIWebBrowser2",
					BindingFlags.Instance | BindingFlags.NonPublic);
			if (fiComWebBrowser == null)
				return;
			object objComWebBrowser = fiComWebBrowser.GetValue(wb);
			if (objComWebBrowser == null)
				return;
			objComWebBrowser.GetType().InvokeMember("Silent",
					BindingFlags.SetProperty, null, objComWebBrowser, new object[] { Hide });

		}


		private void webBrowser_Navigating(object sender, NavigatingCancelEventArgs e)
		{
		}

		private void webBrowser_Navigated(object sender, NavigationEventArgs e)
		{
			try
			{
				HideScriptErrors(this.webBrowser, true);
			}
			catch(Exception ex)
			{
				HandleError(ex);
			}
		}

		/// <summary>
		/// The path check runs first, and blank and logout pages stop early. For any other page,
		/// the focused element's markup is searched for button or PIN text, so a later match can
		/// replace the login hint shown for a /continue page.
		/// </summary>
		private void webBrowser_LoadCompleted(object sender, NavigationEventArgs e)
		{
			try
			{
				// Authorization done
				if (e.Uri.AbsolutePath == "/continue")
				{					
					// Show user info text for login
					FadeOutAllInfos();
					XAMLTools.FadeControl(true, infologin);
				}
				// welcom page ... not yet ready to navigate
				else if (e.Uri.AbsoluteUri == "about:blank")
				{
					return;
				}

				if (e.Uri.AbsoluteUri == "https://www.xing.com/app/startpage?op=logout") return;

				// Any failure reading the document or its active element ends in the catch below
				// and is reported through HandleError.
				var winBrowser = (mshtml.HTMLDocument)webBrowser.Document;

				// New we can navigate    
				// Get Code or "Allow Access" from web-page and show it!
				// Show user info text for Allow Access
				if (winBrowser.activeElement.innerHTML.Contains("Allow") || winBrowser.activeElement.innerHTML.Contains("Erlauben"))
				{
					FadeOutAllInfos();
					XAMLTools.FadeControl(true, infoAllow);
				}
				// Show user info for Code
				else if (winBrowser.activeElement.innerHTML.Contains("PIN"))
				{
					FadeOutAllInfos();
					XAMLTools.FadeControl(true, infoEnterCode);
				}
			}
			catch (Exception ex)
			{
				HandleError(ex);
			}
		}

		private void buttonEnterCode_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			try
			{
				setVerifier();
			}
			catch (Exception ex)
			{
				HandleError(ex);
			}
		}

		/// <summary>
		/// Accepts exactly four digit characters after trimming: " 1234 " passes, while "12a4" and
		/// "12345" fail. char.IsDigit also accepts other Unicode decimal digits.
		/// </summary>
		private bool checkInput(string verifier_string)
		{
			bool return_value = true;
			verifier_string = verifier_string.Trim();
			if (verifier_string.Length == 4)
			{
				foreach (char s in verifier_string)
				{
					if (!char.IsDigit(s) || s == '.')
						return_value = false;
				}
				if (!return_value)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			return false;
		}

		private void setVerifier()
		{
			// Invalid input is ignored: the box keeps its text and no event or error is raised.
			if (checkInput(textBoxPIN.Text))
			{
				// A rejected PIN throws here, before the box is cleared, and the error reaches
				// HandleError through the click handler.
				var message = consumer.ProcessUserAuthorization(requestToken, textBoxPIN.Text.Trim());
				textBoxPIN.Text = "";

				AccessToken = message.AccessToken;
				// The secret is looked up in the token manager by the new token, not read from the
				// response message.
				AccessTokenSecret = tokenManager.GetTokenSecret(AccessToken);

				if (GotNewAccessToken != null)
				{
					GotNewAccessToken(this, new EventArgs());
				}
			}
		}


		public string ErrorMessage
		{
			get
			{
				return errorMessage;
			}
		}
	}
}
