using System;
using System.Collections;
using System.Windows.Forms;

namespace Gartarel
{
	/// <summary>
	/// When new clients come online, send them your own.
	/// Remove old clients after some time.
	/// Establish on peer-to-peer connection.
	/// </summary>
	/// 
	public class OnlineChecker
	{
		private ConfigurationLocal configLocal;
		private Timer signalTimer;

		/// <summary>
		/// Delegate, which informs listeners that the online-users list has changed
		/// </summary>
		public delegate void OnlineUsersChangedDelegate();
		private OnlineUsersChangedDelegate onlineUsersChanged;

		private PIMModel model;
		private Hashtable onlineUsers;
		private UDPInterface udpInterface;
		private string networkPassword;
		private User actingUser;

		public OnlineChecker(ConfigurationLocal configLocal, PIMModel model, 
			UDPInterface udpInterface, string networkPassword, User actingUser)
		{
			this.configLocal = configLocal;
			this.udpInterface = udpInterface;
			this.model = model;
			this.networkPassword = networkPassword;
			this.actingUser = actingUser;

			// A Windows Forms timer raises Tick on the UI thread, so the broadcast and the offline
			// sweep run there, and so does the change callback when the timer triggers it.
			signalTimer = new Timer();
			signalTimer.Interval = this.configLocal.OcSignalIntervall;
			signalTimer.Tick += new EventHandler(checkTimer_Tick);
			signalTimer.Start();

			onlineUsers = new Hashtable();
			// Registers the acting user at once, so the list holds this user before the first
			// tick. This happens only if the model knows the user's id.
			RefreshOnlineUser(this.actingUser.Id);
		}

		/// <summary>
		/// Method to refresh the state an online-event of a user. (with time and signal-output)
		/// </summary>
		/// <param name="onlineUserId">the online user's id.</param>
		public void RefreshOnlineUser(string onlineUserId)
		{
			// Indicating wether a change occured..
			// .. If so, send a signal to all users in the LAN.
			bool changeOccured = false;

			// look if user not yet as known as online..
			if (!onlineUsers.ContainsKey(onlineUserId))
			{
				User u = this.model.GetUserForId(onlineUserId);
				// only if the user exists..
				if (u != null)
				{
					OnlineUser onlineUser = new OnlineUser(configLocal, u);
					if (onlineUserId == actingUser.Id)
					{
						// The acting user is marked online for good, so the sweep below never
						// removes it.
						onlineUser.SetOnlineForever();
					}
					else
					{
						onlineUser.ReceivedOnlineSignal();
					}
					onlineUsers.Add(onlineUserId, onlineUser);
					changeOccured = true;
				}
			}
			else
			{
				OnlineUser onlineUser = (OnlineUser) onlineUsers[onlineUserId];

				bool before = onlineUser.IsOnline;

				if (onlineUserId == actingUser.Id)
				{
					onlineUser.SetOnlineForever();
				}
				else
				{
					onlineUser.ReceivedOnlineSignal();
				}

				// A known user counts as a change only when its online state flips. A plain
				// repeated signal does not raise the event.
				if (before != onlineUser.IsOnline)
				{
					changeOccured = true;
				}
			}

			// .. now find out about offline-users..
			Hashtable temp = new Hashtable();
			// Expired entries are gathered first and removed after the loop, because a Hashtable
			// cannot be changed while it is being enumerated.
			foreach(DictionaryEntry de in onlineUsers)
			{
				OnlineUser onlineUser = (OnlineUser) de.Value;
				// mark the non-online users to remove
				if (!onlineUser.IsOnline)
				{
					temp.Add(de.Key, de.Value);
					changeOccured = true;
				}
			}
			// .. then remove the flagged users!
			if (changeOccured)
			{
				foreach(DictionaryEntry de in temp)
				{
					onlineUsers.Remove(de.Key);
				}
			}

			if (changeOccured && this.onlineUsersChanged != null)
			{
				// fire the online-user list change event.
				this.onlineUsersChanged();
			}
		}

		/// <summary>
		/// delegate to ask about online-users-changed event.
		/// </summary>
		public OnlineUsersChangedDelegate OnlineUsersChanged
		{
			get { return this.onlineUsersChanged; }
			// The setter adds with +=, so each assignment registers another listener instead of
			// replacing the old ones.
			set { this.onlineUsersChanged += value; }
		}

		/// <summary>
		/// retrieve a bool flag on whether a user is online or not.
		/// </summary>
		/// <param name="userId"></param>
		/// <returns></returns>
		public bool IsUserOnline(string userId)
		{
			if (this.onlineUsers.ContainsKey(userId))
			{
				OnlineUser onlineUser = (OnlineUser) onlineUsers[userId];
				return onlineUser.IsOnline;
			}
			else
			{
				// Unknown ids count as offline.
				return false;
			}
		}

		/// <summary>
		/// Triggers each x sec. to check if anyone wasn't heard of for some time..
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void checkTimer_Tick(object sender, EventArgs e)
		{
			// While checking is off, no signal is sent and stale users stay in the list.
			if (!this.configLocal.OcCheckOnlineUsers)
			{
				return;
			}

			// UserIsOnline:userUid
			// message-format
			string msg = "UserIsOnline:" + this.actingUser.Id;

			// The broadcast carries only this user's id. Refreshing this user afterwards also runs
			// the sweep that drops colleagues who were not heard from.
			if (this.udpInterface != null) this.udpInterface.SendMessage(
				NetHelper.EncodeByteMessage(msg, networkPassword, true));

			// make myself known!
			this.RefreshOnlineUser(this.actingUser.Id);
		}

		internal ArrayList GetOnlineUsers()
		{
			
			ArrayList ret = new ArrayList(this.onlineUsers.Count);
			foreach(DictionaryEntry de in this.onlineUsers)
			{
				OnlineUser o = (OnlineUser) de.Value;
				ret.Add(o);
			}
			return ret;
		}




	}
}
