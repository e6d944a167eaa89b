/*
 * Persists a named contact filter whose Filter text is an XPO criteria string, and finds the
 * contacts it matches. GetMatchingContacts parses that string and adds a restriction to the
 * contact folders the current user may read. It returns a lazily filled collection in the filter's
 * own session, and MatchingContactsCount turns its null result into zero. Name and Description
 * pass through Truncate300 before they are stored, in line with their Size(300) columns.
 */
using System;
using System.Xml.Serialization;
using BLL.DAL;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using EWSoftware.PDI.Objects;

namespace BLL
{
	/// <summary>
	/// This class represents a contact filter;
	/// </summary>
	public class ContactFilter : SyncronizableItem
	{
		private String name;
		private String description;
        private String filter;

		#region constructor
		public ContactFilter(Session session) : base(session) {
		}
        #endregion

        [Size(300)]
		public String Name
		{
			get { return this.name; }
			set 
			{
				SetPropertyValue(
					"Name",
					ref this.name,
					Truncate300(value)
				);
			}
		}

        [Size(300)]
        public String Description
		{
			get { return this.description; }
			set 
			{
				SetPropertyValue(
					"Description",
					ref this.description,
					Truncate300(value)
				);
			}
		}

        [Size(SizeAttribute.Unlimited)]
        public String Filter
        {
            get { return filter; }
            set { SetPropertyValue<string>("Filter", ref filter, value); }
        }

        /// <summary>
        /// The criterion is Filter AND Folders[OID = a Or OID = b ...] over the readable folders.
        /// With readable folders 5 and 9, a contact passes only if it satisfies Filter and belongs
        /// to folder 5 or 9. Returns null while the session is loading objects, and also when
        /// anything throws, such as an unparsable Filter.
        /// </summary>
        public XPCollection<FolderContactItem> GetMatchingContacts() {
            try {
                if (this.Session.IsObjectsLoading)
                    return null;

                GroupOperator filterFolder = new GroupOperator(GroupOperatorType.Or);

                foreach (ContactFolder folder in App.Instance.GetContactFoldersWithReadRight(this.Session)) {
                    BinaryOperator binop = new BinaryOperator("OID", folder.OID);
                    filterFolder.Operands.Add(binop);
                }

                // ContainsOperator turns the folder group into a condition on the Folders
                // collection, so a single matching folder is enough.
                ContainsOperator contained = new ContainsOperator("Folders", filterFolder);

                GroupOperator grp = new GroupOperator(GroupOperatorType.And);
                grp.Operands.Add(CriteriaOperator.Parse(Filter));
                grp.Operands.Add(contained);

                XPCollection<FolderContactItem> mathchingItems = new XPCollection<FolderContactItem>(this.Session, grp);
                return mathchingItems;
            } catch (Exception e) {
                Trace.Tracer.WriteLine(e.ToString(), Trace.Tracer.MessageTypes.Error);
                return null;
            }
        }

        public int MatchingContactsCount {
            get {
                XPCollection<FolderContactItem> matchingContacts = this.GetMatchingContacts();
                if (matchingContacts != null)
                    return matchingContacts.Count;
                else
                    return 0;
            }
        }

        #region AddtlReferences
		/// <summary>
		/// Resets the references to make sure that they are linked to the correct sesssion
		/// </summary>
		public override void SetDesiredReferences(Session session) {
		}
		/// <summary>
		/// Converts ContactFilter to a string in mime form
		/// </summary>
		/// <param name="mimeType"></param>
		/// <returns></returns>
		public override String ToMimeString(String mimeType)
		{
			throw new System.Exception("ToMimeString not implemented for specified ContentType.");			
		}

		#endregion

    }
}
