/*
 * Tracks whether a user is online from the time of their last online signal, treating the user as
 * offline once no signal has arrived within two and a half configured signal intervals.
 */
using System;

namespace Gartarel {
    public class OnlineUser {

        private ConfigurationLocal configLocal;
        private User user;
        private DateTime lastOnlineSignal;

        public OnlineUser(ConfigurationLocal configLocal, User user) {
            this.configLocal = configLocal;            
            this.user = user;
            // Starting at MinValue keeps the user offline until the first signal arrives.
            this.lastOnlineSignal = DateTime.MinValue;
        }

        public void ReceivedOnlineSignal() {
            this.lastOnlineSignal = DateTime.Now;
        }

        public bool IsOnline {
            get {
                TimeSpan difference = DateTime.Now - this.lastOnlineSignal;
                // With OcSignalIntervall 1000 the tolerance is 2500 ms, so up to two signals may
                // be missed.
                TimeSpan tolleranzTime = TimeSpan.FromMilliseconds(configLocal.OcSignalIntervall * 2.5);
                
                if (difference > tolleranzTime)
                    return false;

                return true;
            }
        }

        public User User {
            get { return user; }
        }

        internal void SetOnlineForever() {
            // Now minus MaxValue is negative, so IsOnline stays true until ReceivedOnlineSignal
            // overwrites this.
            this.lastOnlineSignal = DateTime.MaxValue;
        }

        public override string ToString() {
            return user.ToString();
        }
    }

}
