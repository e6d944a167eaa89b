/*
 * Drives the Skype desktop client through the SKYPE4COM COM library to bring it to the front,
 * place calls and open chats. Each public action first calls PrepareSkype. That method starts the
 * client if needed, attaches with retries and waits for the current user to come online, reporting
 * the first failing step as a SkypeErrors value that ShowErrorMessage displays. Targets pass
 * through NormalizeTarget before they reach Skype. PlaceCall and StartChat log their own failures
 * and show them to the user; OpenManager only logs them.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;

using SKYPE4COMLib;
using EvbeBex;

using Gartarel.Resources;
using Gartarel.Dialogs;

namespace Gartarel
{
	public class SkypeWrapper
	{
		private Skype skype;

		public SkypeWrapper()
		{
			// A failure here reaches the caller of the constructor; PrepareSkype creates the
			// object again only when the field is null.
			skype = new Skype();
		}

		/// <summary>
		/// None means success; the other names are shown to the user through ToString in
		/// ShowErrorMessage.
		/// </summary>
		private enum SkypeErrors
		{
			Unknown, NotInstalled, NoReference, ClientNotRunning, ClientNotAttached,
			NoUser, UserOffline, None
		};

		// bereitet skype vor ( static reference, starten, ...)
		private bool PrepareSkype(out SkypeErrors error)
		{
			// The steps run in a fixed order (create, client reference, start, attach, user,
			// online), and each one relies on the one before it; the first failure sets error and
			// returns false.
			try 
			{
			// einmal initialisieren 
			if (skype == null)
			{
				try
				{
					skype = new Skype();
				}
				catch (Exception)
				{
					error = SkypeErrors.NotInstalled;
					return false;
				}	
			}

			// letzter Abwasch...
			if (skype == null ||  skype.Client == null)
			{
				error = SkypeErrors.NoReference;
				return false;
			}

			// starten
			if (!skype.Client.IsRunning)
			{
				// After starting the client, the method waits one second before it tries to
				// attach.
				skype.Client.Start(true, true);
				System.Threading.Thread.Sleep(1000); // odd
			}

			// attachen
			// odd wg. erster Start und noch nacht fertig
			int trys = 10; int count = 0;
			// Only attach attempts that throw are counted. Each failure waits 500 ms, and the
			// tenth failure gives up with ClientNotAttached.
			while (skype.AttachmentStatus != TAttachmentStatus.apiAttachSuccess)
			{
				try 
				{
					// odd
					skype.Timeout = 1000;
					skype.Attach(5, true);
				}
				catch (Exception e)
				{
					count++;
					if (count >= trys) 
					{
						Debug.WriteLogLine("SkypeWrapper::PrepareSkype() - Giving up to attach after " + count + " trys");
						Debug.WriteLogLine(e);
						error = SkypeErrors.ClientNotAttached;
						return false;
					}
					System.Threading.Thread.Sleep(500);
				}
			}
			
			// user
			if (skype.CurrentUser == null)
			{
				error = SkypeErrors.NoUser;
				return false;
			}

			// user online
			// odd wg erster Start
			count = 0;
			// count is incremented before it is checked, so with trys at 10 the loop sleeps at
			// most 9 times (about 4.5 s) before it reports UserOffline.
			while (skype.CurrentUser.OnlineStatus != TOnlineStatus.olsOnline)
			{
				count++;
				if (count >= trys)
				{
					Debug.WriteLogLine("SkypeWrapper::PrepareSkype() - Giving up to get online after " + count + " trys");
					error = SkypeErrors.UserOffline;
					return false;					
				}
				System.Threading.Thread.Sleep(500);
			}

			error = SkypeErrors.None;
			return true;
			}
			catch (Exception e)
			{
				// Any unexpected exception is shown as its full text in a message box and reported
				// as Unknown.
				MessageBoxEx.Show(e.ToString());
				error = SkypeErrors.Unknown;
				return false;
			}
		}

		/// <summary>
		/// Spaces are always removed. A target that starts with + , a digit or ( also loses / - ( )
		/// and dots: for example, "+1 (555) 010-99" becomes "+155501099". Anything from a "["
		/// onward is cut, unless the "[" is the first character: "someone[home]" becomes "someone".
		/// If an exception occurs, it is logged and the target is returned as it stands at that
		/// point.
		/// </summary>
		private string NormalizeTarget(string target)
		{
			try {
				// nur phonenumbers normalisieren
				// check auf SkypeId ist zu aufwendig und 
				// wird deshalb nur als Volume vermutet

				// Wenn nur ein Name angegeben wurde:
				// kleines trim
				target = target.Replace(" ","");

				// + bei phone numbers abwandeln
				if (target.StartsWith("+") ||
					target.StartsWith("0") || target.StartsWith("1") || target.StartsWith("2") ||
					target.StartsWith("3") || target.StartsWith("4") || target.StartsWith("5") ||
					target.StartsWith("6") || target.StartsWith("7") || target.StartsWith("8") ||
					target.StartsWith("9") || target.StartsWith("("))
				{
					target = target.Replace(" ","");
					target = target.Replace("/","");
					target = target.Replace("-","");
					target = target.Replace("(","");
					target = target.Replace(")","");
					target = target.Replace(".","");
				}

				// Skypenamesrhythmus ist egal, evtl. hinter dem
				// Namen vorhandenen Rest nach unten schneiden
				int x = target.IndexOf("[");
       			if (x > 0) 
				{
					target = target.Substring(0, x);
				}

				return target;
			}
			catch (Exception e)
			{
				Debug.WriteLogLine(e);
				return target;
			}
		}

		private void ShowErrorMessage(SkypeErrors error)
		{		
			// The enum name is appended to the localized error text, for example ending in
			// ClientNotRunning.
			MessageBoxEx.Show(Strings.ERROR_SKYPE_CONNECT + error.ToString(), 
				"Gartarel - Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public void OpenManager()
		{
			try 
			{
				SkypeErrors error = SkypeErrors.Unknown;
				if (!PrepareSkype(out error))
				{
					ShowErrorMessage(error);
					return;
				}

				// manager anzeigen
				skype.Client.Focus();

			} 
			catch (Exception e)
			{
				Debug.WriteLogLine(e);
			}
		}

		public void PlaceCall(string target)
		{
			// call
			try 
			{				
				SkypeErrors error = SkypeErrors.Unknown;
				if (!PrepareSkype(out error))
				{
					ShowErrorMessage(error);
					return;
				}

				// The normalized target is the only participant; the other three participant slots
				// are empty strings.
				skype.PlaceCall(NormalizeTarget(target), "", "", "");
			} 
			catch (Exception e) 
			{
				Debug.WriteLogLine(e);
				Debug.WriteLogLine("SkypeWrapper::PlaceCall() Target: " + target);

				// The normalized target, not the raw input, is formatted into the localized error
				// text.
				string message = String.Format(Strings.ERROR_SKYPE_CALL, 
					NormalizeTarget(target));
				MessageBoxEx.Show(message, 
					"Gartarel - Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}		
		}
		
		public void StartChat(string target)
		{
			// call
			try 
			{				
				SkypeErrors error = SkypeErrors.Unknown;
				if (!PrepareSkype(out error))
				{
					ShowErrorMessage(error);
					return;
				}

				skype.CreateChatWith(NormalizeTarget(target));
			} 
			catch (Exception e) 
			{
				Debug.WriteLogLine(e);
				Debug.WriteLogLine("SkypeWrapper::PlaceCall() Target: " + target);

				string message = String.Format(Strings.ERROR_SKYPE_CALL, 
					NormalizeTarget(target));
				MessageBoxEx.Show(message, 
					"Gartarel - Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}		
		}
	}
}
