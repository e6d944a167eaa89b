using System;

namespace EvbeBex.GartarelV1{ 
	/// <summary>
	/// Basic Class for extending from...
	/// </summary>
	public class Entry {
        public Entry() {
        }
        /// <summary>
        /// Alarm reads DateTime.MinValue until a value is assigned.
        /// </summary>
        DateTime alarm = DateTime.MinValue;

        string id;
        bool isTodo;

        string userId;
        protected string userName;

        protected string subject;
        protected string text;

        /// <summary>
        /// Public field with no property, read and written directly by other code.
        /// </summary>
        public string categoryName;

        bool isPrivate;
        DateTime lastModified;

        bool deleted;
        bool archived;

        /// <summary>
        /// No property exposes infoText, so only this class and its subclasses can read it.
        /// </summary>
        protected string infoText;

        public bool Archived {
            get { return archived; }
            set { archived = value; }
        }

        public bool Deleted {
            get { return deleted; }
            set { deleted = value; }
        }

        public bool IsTodo {
            get { return isTodo; }
            set { isTodo = value; }
        }

        public string Id {
            get { return id; }
            set { id = value; }
        }

        public bool IsPrivate {
            get { return isPrivate; }
            set { isPrivate = value; }
        }

        public DateTime LastModified {
            get { return lastModified; }
            set { lastModified = value; }
        }

        public DateTime Alarm {
            get { return alarm; }
            set { alarm = value; }
        }

        public string Subject {
            get { return subject; }
            set { subject = value; }
        }

        public string Text {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// who wrote the entry?
        /// </summary>
        public string UserId {
            get { return userId; }
            set { userId = value; }
        }

        /// <summary>
        /// the users full name
        /// </summary>
        public string UserName {
            get { return userName; }
            set { userName = value; }
        }
    }
}
