using System;
using System.Text;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using devBiz.Groupware;

namespace EvbeBex.ModelClasses
{
	public partial class Model : IXmlIO
	{
		//----------------------------------------------------------------------

		private void ChangeAppointmentCategoryFromRemote( Category remoteCat )
		{
			// Merges a remote category into the local category with the same ItemId. An id with no
			// local match is ignored rather than created. An exception is logged and swallowed, so
			// one bad item does not stop the caller's loop.
			try
			{
				Category localCat = GetCustomCategoryForId( remoteCat.ItemId );
				if ( localCat == null )
					return;

				localCat.Archived = remoteCat.Archived;
				localCat.Deleted = remoteCat.Deleted;

				localCat.Name = remoteCat.Name;
				localCat.Color = remoteCat.Color;
				localCat.Image = remoteCat.Image;
				localCat.Indentation = remoteCat.Indentation;
				localCat.Order = remoteCat.Order;
				// The hash is rebuilt after the content fields are copied. TimeStamp and
				// LastModifiedByUserId are assigned after the rebuild, so the remote values are
				// what remain even if the rebuild touches those fields.
				localCat.BuildContentHash( false, ActingUser );
				localCat.TimeStamp = remoteCat.TimeStamp;
				localCat.LastModifiedByUserId = remoteCat.LastModifiedByUserId;
			}
			catch( Exception ex )
			{
				Debug.WriteLogLine( ex );
			}
		}

		//----------------------------------------------------------------------

		private void ChangeContactCategoryFromRemote( Category remoteCat )
		{
			// Does the same field-by-field merge as the appointment-category method, with the same
			// lookup through GetCustomCategoryForId and the same silent skip for unknown ids.
			try
			{
				Category localCat = GetCustomCategoryForId( remoteCat.ItemId );
				if ( localCat == null )
					return;

				localCat.Archived = remoteCat.Archived;
				localCat.Deleted = remoteCat.Deleted;

				localCat.Name = remoteCat.Name;
				localCat.Color = remoteCat.Color;
				localCat.Image = remoteCat.Image;
				localCat.Indentation = remoteCat.Indentation;
				localCat.Order = remoteCat.Order;
				localCat.BuildContentHash( false, ActingUser );
				localCat.TimeStamp = remoteCat.TimeStamp;
				localCat.LastModifiedByUserId = remoteCat.LastModifiedByUserId;
			}
			catch( Exception ex )
			{
				Debug.WriteLogLine( ex );
			}
		}

		//----------------------------------------------------------------------

		private void ChangeCustomContactFieldFromRemote( CustomContactField remoteField )
		{
			// Merges a remote custom contact field by ItemId, and skips ids that have no local
			// match. Unlike the category and user merges, no content hash is rebuilt, so only the
			// copied fields and the remote TimeStamp change.
			try
			{
				CustomContactField localField = GetCustomContactFieldForId( remoteField.ItemId );
				if ( localField == null )
					return;

				localField.Archived = remoteField.Archived;
				localField.Deleted = remoteField.Deleted;

				localField.Name = remoteField.Name;
				localField.Description = remoteField.Description;
				localField.DisplayIndex = remoteField.DisplayIndex;
				localField.Type = remoteField.Type;
				localField.Decimals = remoteField.Decimals;
				localField.Rows = remoteField.Rows;
				localField.TimeStamp = remoteField.TimeStamp;
				localField.LastModifiedByUserId = remoteField.LastModifiedByUserId;
			}
			catch( Exception ex )
			{
				Debug.WriteLogLine( ex );
			}
		}

		//----------------------------------------------------------------------

		public User CreateUserFromRemote( User remoteUser )
		{
			// Builds a new local User from the remote user's fields, with ActingUser passed to the
			// constructor, and inserts it into users in sorted position. On any exception it
			// returns null, so callers must check the result before using it.
			try
			{
				User newUser = new User( remoteUser.ItemId
					, remoteUser.Login
					, remoteUser.Password
					, remoteUser.RealName
					, remoteUser.Email
					, remoteUser.ReadEnabledUserIds
					, remoteUser.WriteEnabledUserIds
					, remoteUser.ReadEnableAllUsers
					, remoteUser.WriteEnableAllUsers
					, remoteUser.CalendarTimeSpansCsv
					, ActingUser
					, remoteUser.BaseColor );
				// Deleted and Archived are not constructor arguments, so they are copied once the
				// object exists and before it is added to the collection.
				newUser.Deleted = remoteUser.Deleted;
				newUser.Archived = remoteUser.Archived;
				users.AddInfoItemSort( newUser, true, ActingUser );
				return newUser;
			}
			catch( Exception ex )
			{
				Debug.WriteLogLine( ex );
				return null;
			}
		}

		//----------------------------------------------------------------------

		private void ChangeUserFromRemote( User remoteUser )
		{
			try
			{
				// Merges a remote user into the local user with the same id. An unknown id is
				// ignored, so a remote user that is new locally has to go through
				// CreateUserFromRemote instead.
				User localUser = GetUserForId( remoteUser.ItemId );
				if ( localUser == null )
					return;

				localUser.Archived = remoteUser.Archived;
				localUser.Deleted = remoteUser.Deleted;

				localUser.Email = remoteUser.Email;
				localUser.Login = remoteUser.Login;
				localUser.Password = remoteUser.Password;
				localUser.ReadEnableAllUsers = remoteUser.ReadEnableAllUsers;
				localUser.ReadEnabledUserIds = remoteUser.ReadEnabledUserIds;
				localUser.RealName = remoteUser.RealName;
				localUser.WriteEnableAllUsers = remoteUser.WriteEnableAllUsers;
				localUser.WriteEnabledUserIds = remoteUser.WriteEnabledUserIds;
				localUser.CalendarTimeSpansCsv = remoteUser.CalendarTimeSpansCsv;
				localUser.BaseColor = remoteUser.BaseColor;

				// This check runs after the read permissions above are copied, so MayUserRead
				// judges the new rights. A displayed user drops out of the main view once deleted
				// or no longer readable by ActingUser. Users not currently displayed are never
				// added here.
				if ( mainViewDisplayedUsers.Contains( localUser.ItemId ) )
				{
					if ( localUser.Deleted || ( localUser.MayUserRead( ActingUser ) == false ) )
						mainViewDisplayedUsers.Remove( localUser.ItemId );
				}

				// The hash is rebuilt from the merged content, and only then are the remote
				// TimeStamp and modifier id written, so those remote values are the last ones set.
				localUser.BuildContentHash( false, ActingUser );
				localUser.TimeStamp = remoteUser.TimeStamp;
				localUser.LastModifiedByUserId = remoteUser.LastModifiedByUserId;
			}
			catch( Exception ex )
			{
				Debug.WriteLogLine( ex );
			}
		}

		//----------------------------------------------------------------------

		public void BuildRecurringCacheForAllUsers( DateTime start, DateTime end )
		{
			// Expands every user's recurring appointments into the cache for the range start to
			// end. There is no exception handling here, so a failure for one user propagates and
			// leaves the remaining users unrefreshed.
			foreach( User user in users.Values )
			{
				user.BuildRecurringCache( start, end, ActingUser );
			}
		}

		//----------------------------------------------------------------------

		public Appointment CreateAppointmentFromRemote( User localUser, Appointment remoteAppo )
		{
			try
			{
				// ist der Termin nicht recurring und bereits vor dem
				// letzten archivieren veraendert worden, dann ueberspringen
				
				if ( remoteAppo.IsRecurring == false )
				{
					// Only non-recurring appointments are filtered by archive time. Example: with
					// lastArchiving at 1 March and a remote TimeStamp of 20 February, null is
					// returned and nothing is added. A recurring appointment with the same
					// TimeStamp is still imported.
					if ( remoteAppo.TimeStamp < archive.lastArchiving )
						return null;
				}


				// The new local appointment reuses the remote ItemId, so later remote changes can
				// find it again by id.
				Appointment newAppo = new Appointment( remoteAppo.ItemId, false, ActingUser );

				newAppo.Start = remoteAppo.Start;
				newAppo.End = remoteAppo.End;
				newAppo.IsAllDayEvent = remoteAppo.IsAllDayEvent;
				newAppo.SetSubject( remoteAppo.RawSubject );
				newAppo.SetBody( remoteAppo.RawBody );

				newAppo.CategoryId = remoteAppo.CategoryId;

				newAppo.SetLocation( remoteAppo.RawLocation );
				newAppo.Busy = remoteAppo.Busy;
				newAppo.DoRemind = remoteAppo.DoRemind;
				newAppo.RemindTime = remoteAppo.RemindTime;
				newAppo.IsPrivate = remoteAppo.IsPrivate;
				newAppo.Deleted = remoteAppo.Deleted;
				newAppo.Archived = remoteAppo.Archived;
				// CreatedByUserId is copied only on creation. The change path below leaves the
				// original creator as it is.
				newAppo.CreatedByUserId = remoteAppo.CreatedByUserId;

				newAppo.AssignedContactIds = remoteAppo.AssignedContactIds;

				if ( remoteAppo.IsRecurring )
				{
					// The remote pattern is not shared. A new pattern keyed by the new
					// appointment's ItemId is filled field by field, including
					// RemindersAcknowlagedUntil.
					RecurrancePattern recur = new RecurrancePattern( newAppo.ItemId );
					recur.Start = remoteAppo.Recurrance.Start;
					recur.End = remoteAppo.Recurrance.End;
					recur.ExpiresOn = remoteAppo.Recurrance.ExpiresOn;
					recur.ExpiresAfter = remoteAppo.Recurrance.ExpiresAfter;
					recur.ExpiresNever = remoteAppo.Recurrance.ExpiresNever;
					recur.Occurrences = remoteAppo.Recurrance.Occurrences;
					recur.Intervall = remoteAppo.Recurrance.Intervall;
					recur.Type = remoteAppo.Recurrance.Type;
					recur.ActiveDaysOfWeek = remoteAppo.Recurrance.ActiveDaysOfWeek;
					recur.RemindersAcknowlagedUntil = remoteAppo.Recurrance.RemindersAcknowlagedUntil;

					newAppo.Recurrance = recur;
				}

				// The hash is built before TimeStamp and LastModifiedByUserId are set, so the
				// stored timestamp is the remote one.
				newAppo.BuildContentHash( false, ActingUser );
				newAppo.TimeStamp = remoteAppo.TimeStamp;
				newAppo.LastModifiedByUserId = remoteAppo.LastModifiedByUserId;

				newAppo.TimeStamp = remoteAppo.TimeStamp;
				// The collection is chosen by IsRecurring, which depends on the Recurrance
				// assigned above. A remote series therefore lands among the user's recurring
				// appointments and a single appointment among the plain ones.
				if ( newAppo.IsRecurring )
					localUser.AddRecurringAppointment( newAppo, false, ActingUser );
				else
					localUser.AddAppointment( newAppo, false, ActingUser );
				return newAppo;
			}
			catch( Exception ex )
			{
				Debug.WriteLogLine( ex );
				return null;
			}
		}

		//----------------------------------------------------------------------

		private Appointment ChangeAppointmentFromRemote( string userId,
				Appointment localAppo,
				Appointment remoteAppo )
		{
			try
			{
				// localUser is needed only when the appointment changes between recurring and
				// single. If userId is unknown and such a move is needed, the resulting exception
				// is caught and null is returned, with the field updates above already applied to
				// localAppo.
				User localUser = GetUserForId( userId );
				localAppo.Start = remoteAppo.Start;
				localAppo.End = remoteAppo.End;
				localAppo.IsAllDayEvent = remoteAppo.IsAllDayEvent;
				localAppo.SetSubject( remoteAppo.RawSubject );
				localAppo.SetBody( remoteAppo.RawBody );

				localAppo.CategoryId = remoteAppo.CategoryId;

				localAppo.SetLocation( remoteAppo.RawLocation );
				localAppo.Busy = remoteAppo.Busy;
				localAppo.DoRemind = remoteAppo.DoRemind;
				localAppo.RemindTime = remoteAppo.RemindTime;
				localAppo.IsPrivate = remoteAppo.IsPrivate;
				localAppo.Deleted = remoteAppo.Deleted;
				localAppo.Archived = remoteAppo.Archived;

				localAppo.AssignedContactIds = remoteAppo.AssignedContactIds;

				// A series that became a single appointment has its pattern cleared before it is
				// moved to the non-recurring collection, so it arrives there already
				// non-recurring.
				if ( localAppo.IsRecurring && ( remoteAppo.IsRecurring == false ) )
				{
					localAppo.Recurrance = null;
					localUser.MoveAppoToNonRecurring( localAppo, false, ActingUser );
				}

				// A single appointment that became recurring is first moved into the recurring
				// collection and then gets a fresh pattern copied from the remote one. An
				// appointment that was already recurring only has its pattern replaced by a new
				// copy.
				if ( remoteAppo.IsRecurring )
				{
					if ( localAppo.IsRecurring == false )
						localUser.MoveAppoToRecurring( localAppo, false, ActingUser );

					RecurrancePattern recur = new RecurrancePattern( localAppo.ItemId );
					recur.Start = remoteAppo.Recurrance.Start;
					recur.End = remoteAppo.Recurrance.End;
					recur.ExpiresOn = remoteAppo.Recurrance.ExpiresOn;
					recur.ExpiresAfter = remoteAppo.Recurrance.ExpiresAfter;
					recur.ExpiresNever = remoteAppo.Recurrance.ExpiresNever;
					recur.Occurrences = remoteAppo.Recurrance.Occurrences;
					recur.Intervall = remoteAppo.Recurrance.Intervall;
					recur.Type = remoteAppo.Recurrance.Type;
					recur.ActiveDaysOfWeek = remoteAppo.Recurrance.ActiveDaysOfWeek;
					recur.RemindersAcknowlagedUntil = remoteAppo.Recurrance.RemindersAcknowlagedUntil;

					localAppo.Recurrance = recur;
				}



				// As in the creation path, the hash comes first and the remote TimeStamp and
				// modifier id are written last. The same localAppo instance is returned, not a
				// copy.
				localAppo.BuildContentHash( false, ActingUser );
				localAppo.TimeStamp = remoteAppo.TimeStamp;
				localAppo.LastModifiedByUserId = remoteAppo.LastModifiedByUserId;
				return localAppo;
			}
			catch( Exception ex )
			{
				Debug.WriteLogLine( ex );
				return null;
			}
		}

		//----------------------------------------------------------------------

		public ModelContent DeleteLocalAppointment( List<User> deleteForUsers,
			Appointment appo )
		{
			// For each user in deleteForUsers, deletes the entry that appo.OriginalOccurrenceId
			// points to, then refreshes that user's hashes and cache. The returned content holds,
			// per user, a clone carrying the entry found under that id before deletion.
			ModelContent content = null;
			try
			{

				content = new ModelContent();
				// This method fills content.users directly instead of going through
				// AddAppointment, so the collection has to be created here first.
				content.users = new InfoItemCollection( "changesCollection" );

				foreach( User user in deleteForUsers )
				{
					// wird ein Termin einer Serie geloescht, so muss 
					// die Serie auch geaendert/geackerst werden - daher
					// erstmal alle Pattern im ModelContent-User ablegen,
					// bevor Termin fuer User geloescht wird

					User changesUser = (User)user.Clone( User.CloneMethod.CloneCreateNewCollections );

					// The lookup and the deletion both use OriginalOccurrenceId, not appo.ItemId,
					// so passing one expanded occurrence acts on the entry it came from.
					string originalAppoId = appo.OriginalOccurrenceId;
					Appointment recurrence = user.GetAppointmentForId( originalAppoId, true );
					if ( recurrence != null )
					{
						// The Contains checks keep the same appointment id or user id from being
						// added twice, for example when deleteForUsers lists a user more than
						// once.
						if ( false == changesUser.appointments.Contains( originalAppoId ) )
							changesUser.appointments.AddInfoItemSort( recurrence, true, ActingUser );

						if ( false == content.users.Contains( changesUser.ItemId ) )
							content.users.AddInfoItemSort( changesUser, true, ActingUser );
					}

					// Both the plain and the recurring collection are targeted with the same id,
					// because the entry may be in either one.
					user.DeleteAppointment( originalAppoId, ActingUser );
					user.DeleteRecurringAppointment( originalAppoId, ActingUser );

					// The user's appointment hash, user hash and recurring hash are refreshed
					// before the cache is rebuilt. The cache window is relative to now: on 15 May
					// it covers 15 April to 15 July.
					user.BuildAppointmentsContentHash( false, ActingUser );
					user.BuildContentHash( false, ActingUser );

					user.BuildRecurringAppointmentsContentHash( false, ActingUser );
					user.BuildRecurringCache( DateTime.Now.AddMonths( -1 ),
						DateTime.Now.AddMonths( 2 ), ActingUser );
				}
				// Counts are recomputed and listeners are notified once, after every user in the
				// list has been processed.
				InitAppoCount();
				if ( modelChangedDelegate != null )
					modelChangedDelegate();

			}
			catch( Exception ex )
			{
				Debug.WriteLogLine( ex );
				// Returning null here does not undo anything; users handled before the exception
				// keep their changes.
				return null;
			}
			return content;
		}

		//----------------------------------------------------------------------

		public ModelContent CreateLocalAppointment( string appoId,
			DateTime start, DateTime end, bool isAllDay,
			string subject, string body,
			string categoryId,
			string locationText, Appointment.BusyStatus busyStatus,
			bool doRemind, DateTime remindTime, bool isPrivate,
			bool isRecurring, DateTime recurrenceStarts, DateTime recurrenceEnds,
			bool expiresOn, bool expiresAfter, bool expiresNever,
			int occurrences, int intervall, IntervallType intervallType,
			DayOfWeek[] activeDaysOfWeek,
			string[] participatingUsers, string[] assignedContacts, bool deleted, bool archived )
		{
			// Creates one new appointment with id appoId for each participating user, and records
			// every user and appointment pair in the returned content.
			ModelContent content = null;

			try
			{

				content = new ModelContent();
				string[] oldUsers = new string[0];
				// FindAddedEntries is compared against an empty old list, so the users it returns
				// depend only on participatingUsers.
				List<User> newUsers = FindAddedEntries( oldUsers, participatingUsers );
				StringBuilder userIdStringBuilder = new StringBuilder();
				foreach( string str in participatingUsers )
					userIdStringBuilder.Append( str );
				userIdStringBuilder.ToString();

				RecurrancePattern rp = null;
				// A single pattern object rp is built once and assigned to every user's copy, so
				// all copies share the same RecurrancePattern instance. RemindersAcknowlagedUntil
				// is left at its default.
				if ( isRecurring )
				{
					rp = new RecurrancePattern( appoId );
					rp.Start = recurrenceStarts;
					rp.End = recurrenceEnds;
					rp.ExpiresOn = expiresOn;
					rp.ExpiresAfter = expiresAfter;
					rp.ExpiresNever = expiresNever;
					rp.Occurrences = occurrences;
					rp.Intervall = intervall;
					rp.Type = intervallType;
					rp.ActiveDaysOfWeek = activeDaysOfWeek;
				}

				foreach( User newUser in newUsers )
				{
					// Each user gets a separate Appointment object, but all carry the same appoId.
					// Later lookups by that id find one copy per user.
					Appointment newAppo = new Appointment( appoId, true, ActingUser );

					User changesUser = (User)newUser.Clone( User.CloneMethod.CloneCreateNewCollections );

					newAppo.Start = start;
					newAppo.End = end;
					newAppo.IsAllDayEvent = isAllDay;
					newAppo.SetSubject( subject );
					newAppo.SetBody( body );

					newAppo.CategoryId = categoryId;

					newAppo.SetLocation( locationText );
					newAppo.Busy = busyStatus;
					newAppo.DoRemind = doRemind;
					newAppo.RemindTime = remindTime;
					newAppo.IsPrivate = isPrivate;
					newAppo.Deleted = deleted;
					newAppo.Archived = archived;
					newAppo.AssignedContactIds = assignedContacts;

					// Recurring copies go into the recurring collection with the shared rp. Single
					// copies have Recurrance set to null explicitly and go into the plain
					// collection.
					if ( isRecurring )
					{
						newAppo.Recurrance = rp;
						newUser.AddRecurringAppointment( newAppo, false, ActingUser );
					}
					else
					{
						newAppo.Recurrance = null;
						newUser.AddAppointment( newAppo, false, ActingUser );
					}
						
					// The item hash is built after the appointment is added to the user, and
					// before that user's appointment, content and recurring hashes are rebuilt.
					newAppo.BuildContentHash( false, ActingUser );

					newUser.BuildAppointmentsContentHash( false, ActingUser );
					newUser.BuildContentHash( false, ActingUser );

					newUser.BuildRecurringAppointmentsContentHash( false, ActingUser );
					newUser.BuildRecurringCache( DateTime.Now.AddMonths( -1 ),
						DateTime.Now.AddMonths( 2 ), ActingUser );

					// AddAppointment on content records this user together with the appointment
					// just added, so the caller gets one entry per created copy.
					content.AddAppointment( newUser, newAppo, ActingUser );
				}

				InitAppoCount();
				if ( modelChangedDelegate != null )
					modelChangedDelegate();
			}
			catch( Exception ex )
			{
				Debug.WriteLogLine( ex );
				return null;
			}
			return content;
		}

		//----------------------------------------------------------------------

		public ModelContent CreateLocalAppointment( Appointment appoTemplate )
		{
			ModelContent content = null;
			try
			{
				// One id is generated for the whole call, so every user's copy of the template
				// shares it.
				string newAppoId = InfoItem.CreateId();
				content = new ModelContent();
				// Users are collected from the template's original occurrence, so copying an
				// expanded occurrence targets the users of the entry it came from.
				string[] userIds = GetUsersForItemId( appoTemplate.OriginalOccurrenceId, true, false, true );
				
				RecurrancePattern recur = null;
				if ( appoTemplate.Recurrance != null )
				{
					// The template's pattern is cloned once and pointed at the new id. The
					// template's own pattern stays unchanged, and the single clone is shared by
					// all new copies.
					recur = appoTemplate.Recurrance.Clone();
					recur.OriginalItemId = newAppoId;
				}

				foreach( string userId in userIds )
				{
					User newUser = GetUserForId( userId );
					// Unknown ids and deleted users are skipped, so the content holds entries only
					// for existing, non-deleted users.
					if ( newUser == null )
						continue;

					if ( newUser.Deleted )
						continue;

					Appointment newAppo = appoTemplate.CloneWithNewId( newAppoId );
						newAppo.Deleted = false;

					User changesUser = (User)newUser.Clone( User.CloneMethod.CloneCreateNewCollections );

					if ( recur != null )
					{
						newAppo.Recurrance = recur;
						newUser.AddRecurringAppointment( newAppo, false, ActingUser );
					}
					else
					{
						newAppo.Recurrance = null;
						newUser.AddAppointment( newAppo, false, ActingUser );
					}

					newAppo.BuildContentHash( false, ActingUser );

					newUser.BuildAppointmentsContentHash( false, ActingUser );
					newUser.BuildContentHash( false, ActingUser );

					newUser.BuildRecurringAppointmentsContentHash( false, ActingUser );
					newUser.BuildRecurringCache( DateTime.Now.AddMonths( -1 ),
						DateTime.Now.AddMonths( 2 ), ActingUser );

					content.AddAppointment( newUser, newAppo, ActingUser );
				}

				InitAppoCount();
				if ( modelChangedDelegate != null )
					modelChangedDelegate();
			}
			catch( Exception ex )
			{
				Debug.WriteLogLine( ex );
				return null;
			}
			return content;
		}

		//----------------------------------------------------------------------

		public ModelContent ChangeLocalAppointment( string appoId,
			DateTime start, DateTime end, bool isAllDay,
			string subject, string body,
			string categoryId,
			string locationText, Appointment.BusyStatus busyStatus,
			bool doRemind, DateTime remindTime, bool isPrivate,
			bool isRecurring, DateTime recurrenceStarts, DateTime recurrenceEnds,
			bool expiresOn, bool expiresAfter, bool expiresNever,
			int occurrences, int intervall, IntervallType intervallType,
			DayOfWeek[] activeDaysOfWeek,
			string[] participatingUsers, string[] assignedContacts, bool deleted,
			bool archived )
		{
			ModelContent content = null;
			try
			{
				content = new ModelContent();
				// The current holders of appoId are compared with participatingUsers to sort users
				// into three groups. Users in both keep their copy and get it updated, newly
				// listed users get a new copy, and users no longer listed lose it.
				string[] oldUsers = GetUsersForItemId( appoId, true, false, true );
				List<User> removedUsers = FindRemovedEntries( oldUsers, participatingUsers );
				List<User> addedUsers = FindAddedEntries( oldUsers, participatingUsers );
				List<User> intersectionUsers = FindIntersectionsEntries( oldUsers, participatingUsers );

				// As in creation, one rp is shared by every updated and every added copy. It
				// carries no RemindersAcknowlagedUntil from the previous pattern.
				RecurrancePattern rp = null;
				if ( isRecurring )
				{
					rp = new RecurrancePattern( appoId );
					rp.Start = recurrenceStarts;
					rp.End = recurrenceEnds;
					rp.ExpiresOn = expiresOn;
					rp.ExpiresAfter = expiresAfter;
					rp.ExpiresNever = expiresNever;
					rp.Occurrences = occurrences;
					rp.Intervall = intervall;
					rp.Type = intervallType;
					rp.ActiveDaysOfWeek = activeDaysOfWeek;
				}

				// Reminder fields are copied to existing holders only when ActingUser has no copy,
				// or when the start, DoRemind or RemindTime differ from ActingUser's copy.
				// Example: changing only the subject leaves every user's reminder untouched, while
				// moving the start by one hour overwrites all of them.
				bool isOnlyShifted = false;
				Appointment oldAppo = ActingUser.GetAppointmentForId( appoId, false );
					if ( oldAppo == null )
						isOnlyShifted = true;
					else if ( ( oldAppo.Start != start ) ||
						        ( oldAppo.DoRemind != doRemind ) ||
								  ( oldAppo.RemindTime != remindTime ) )
					  isOnlyShifted = true;


				foreach( User intersectionUser in intersectionUsers )
				{
					// This lookup passes true, unlike the ActingUser lookup above, which passes
					// false. A user in the intersection with no entry for appoId causes an
					// exception, so null is returned and users handled earlier keep their changes.
					Appointment intersectionAppo = intersectionUser.GetAppointmentForId( appoId, true );

					intersectionAppo.Start = start;
					intersectionAppo.End = end;
					intersectionAppo.IsAllDayEvent = isAllDay;
					intersectionAppo.SetSubject( subject );
					intersectionAppo.SetBody( body );

					intersectionAppo.CategoryId = categoryId;
					intersectionAppo.SetLocation( locationText );
					intersectionAppo.Busy = busyStatus;
					if ( isOnlyShifted )
					{
						intersectionAppo.DoRemind = doRemind;
						intersectionAppo.RemindTime = remindTime;
					}
					intersectionAppo.IsPrivate = isPrivate;
					intersectionAppo.Deleted = deleted;
					intersectionAppo.Archived = archived;
					intersectionAppo.AssignedContactIds = assignedContacts;

					// A change in recurrence moves the appointment between collections. When
					// leaving the recurring collection, the pattern is cleared before the move, as
					// in the remote merge.
					if ( ( intersectionAppo.IsRecurring == false ) && ( isRecurring != false ) )
					{
						intersectionUser.MoveAppoToRecurring( intersectionAppo, false, ActingUser );
					}
					else if (  ( intersectionAppo.IsRecurring ) && ( isRecurring == false ) )
					{
						intersectionAppo.Recurrance = null;
						intersectionUser.MoveAppoToNonRecurring( intersectionAppo, false, ActingUser );
					}


					// The pattern is then overwritten in every case: the shared rp when recurring,
					// or null otherwise. An old pattern object is never kept.
					intersectionAppo.Recurrance = rp;

					intersectionAppo.BuildContentHash( false, ActingUser );

					intersectionUser.BuildAppointmentsContentHash( false, ActingUser );
					intersectionUser.BuildContentHash( false, ActingUser );

					intersectionUser.BuildRecurringAppointmentsContentHash( false, ActingUser );
					intersectionUser.BuildRecurringCache( DateTime.Now.AddMonths( -1 ),
						DateTime.Now.AddMonths( 2 ), ActingUser );
					content.AddAppointment( intersectionUser, intersectionAppo, ActingUser );
				}

				foreach( User addedUser in addedUsers )
				{
					Appointment newAppo = new Appointment( appoId, false, ActingUser );

					newAppo.Start = start;
					newAppo.End = end;
					newAppo.IsAllDayEvent = isAllDay;
					newAppo.SetSubject( subject );
					newAppo.SetBody( body );

					newAppo.CategoryId = categoryId;

					newAppo.SetLocation( locationText );
					newAppo.Busy = busyStatus;
					// New participants always get doRemind and remindTime, whatever the value of
					// isOnlyShifted.
					newAppo.DoRemind = doRemind;
					newAppo.RemindTime = remindTime;
					newAppo.IsPrivate = isPrivate;
					newAppo.Deleted = deleted;
					newAppo.Archived = archived;
					newAppo.AssignedContactIds = assignedContacts;

					if ( isRecurring )
					{
						newAppo.Recurrance = rp;
						addedUser.AddRecurringAppointment( newAppo, false, ActingUser );
					}
					else
					{
						newAppo.Recurrance = null;
						addedUser.AddAppointment( newAppo, false, ActingUser );
					}
					
					newAppo.BuildContentHash( false, ActingUser );

					addedUser.BuildAppointmentsContentHash( false, ActingUser );
					addedUser.BuildContentHash( false, ActingUser );

					addedUser.BuildRecurringAppointmentsContentHash( false, ActingUser );
					addedUser.BuildRecurringCache( DateTime.Now.AddMonths( -1 ),
						DateTime.Now.AddMonths( 2 ), ActingUser );
					content.AddAppointment( addedUser, newAppo, ActingUser );
				}

				foreach( User removedUser in removedUsers )
				{
					// The removed user's copy is added to the content before it is deleted, so the
					// result still names what was taken away.
					Appointment removedAppo = removedUser.GetAppointmentForId( appoId, true );
					if ( removedAppo != null )		// kann geloescht sein, weil alle termine einer serie entfernt wurden
					{
						content.AddAppointment( removedUser, removedAppo, ActingUser );
					}
					
					// Deletion is attempted in both collections, and the hashes and cache are
					// rebuilt even when no copy was found.
					removedUser.DeleteAppointment( appoId, ActingUser );
					removedUser.DeleteRecurringAppointment( appoId, ActingUser );

					removedUser.BuildAppointmentsContentHash( false, ActingUser );
					removedUser.BuildContentHash( false, ActingUser );

					removedUser.BuildRecurringAppointmentsContentHash( false, ActingUser );
					removedUser.BuildRecurringCache( DateTime.Now.AddMonths( -1 ),
						DateTime.Now.AddMonths( 2 ), ActingUser );
				}

				// Counts are recomputed and listeners notified after all three groups have been
				// processed.
				InitAppoCount();
				if ( modelChangedDelegate != null )
					modelChangedDelegate();
			}
			catch( Exception ex )
			{
				Debug.WriteLogLine( ex );
				return null;
			}
			return content;
		}

		//----------------------------------------------------------------------

		public ModelContent ChangeLocalAppointment( Appointment shiftedAppo,
			TimeSpan timeShift, bool isAllDayEvent )
		{
			// Moves start, end, reminder and any pattern of an appointment by timeShift for every
			// user holding it, and sets the all-day flag to isAllDayEvent.
			ModelContent content = null;
			
			try
			{
				content = new ModelContent();


				string origAppoId = shiftedAppo.OriginalOccurrenceId;
				string[] userIds = GetUsersForItemId( origAppoId, true, false, false );

				// days is the difference between calendar dates, not the shift divided by 24
				// hours. Example: a start of 10 May 23:00 shifted by +2h ends on 11 May 01:00, so
				// days is 1. A start of 10 May 00:10 shifted by -30 min gives days of -1.
				DateTime oldStartDate = shiftedAppo.Start.Date;
				DateTime resultDate = shiftedAppo.Start.Add( timeShift ).Date;
				int days = ( resultDate - oldStartDate ).Days;

				foreach( string userId in userIds )
				{
					User iterateUser = GetUserForId( userId );
					if ( iterateUser != null )
					{
						// The lookup uses the original id, so all users' copies of a series move
						// together. A user listed without a copy causes an exception, and null is
						// returned.
						Appointment iterateAppo = iterateUser.GetAppointmentForId( origAppoId, true );
						iterateAppo.Start = iterateAppo.Start.Add( timeShift );
						iterateAppo.End = iterateAppo.End.Add( timeShift );
						iterateAppo.IsAllDayEvent = isAllDayEvent;
						// RemindTime is shifted only when it is strictly between MinValue and
						// MaxValue. Values at those bounds are left as they are, and DateTime.Add
						// is not asked to go past the representable range, where it would throw.
						if ( iterateAppo.RemindTime > DateTime.MinValue && iterateAppo.RemindTime < DateTime.MaxValue )
							iterateAppo.RemindTime = iterateAppo.RemindTime.Add( timeShift );
						// ShiftBy gets both the exact TimeSpan and the whole-day count computed
						// above.
						if ( iterateAppo.IsRecurring )
							iterateAppo.Recurrance.ShiftBy( timeShift, days );

						iterateAppo.BuildContentHash( false, ActingUser );

						iterateUser.BuildAppointmentsContentHash( false, ActingUser );
						iterateUser.BuildContentHash( false, ActingUser );

						iterateUser.BuildRecurringAppointmentsContentHash( false, ActingUser );
						iterateUser.BuildRecurringCache( DateTime.Now.AddMonths( -1 ),
							DateTime.Now.AddMonths( 2 ), ActingUser );
						content.AddAppointment( iterateUser, iterateAppo, ActingUser );
					}
				}

				InitAppoCount();
				if ( modelChangedDelegate != null )
					modelChangedDelegate();
			}
			catch( Exception ex )
			{
				Debug.WriteLogLine( ex );
				return null;
			}
			return content;
		}
		//----------------------------------------------------------------------

		public ModelContent ChangeLocalAppointmentStopReminder( Appointment appo, User changeUser )
		{
			// For a recurring occurrence, marks reminders of the whole series as acknowledged up
			// to now. For a single appointment, turns its reminder off. The change is made only
			// for changeUser.
			ModelContent content = null;
			try
			{
				content = new ModelContent();

				if ( appo.IsRecurring )
				{
					string origAppoId = appo.OriginalOccurrenceId;

					// The series entry is looked up by its original id. If it is missing or not
					// recurring, null is returned before any change and without notifying
					// listeners.
					Appointment iterateAppo = changeUser.GetAppointmentForId( origAppoId, false );

					if ( iterateAppo == null || iterateAppo.IsRecurring == false )
						return null;

					// Only RemindersAcknowlagedUntil moves, to the current moment; DoRemind on the
					// series is not changed.
					iterateAppo.Recurrance.RemindersAcknowlagedUntil = DateTime.Now;

					iterateAppo.BuildContentHash( false, ActingUser );

					// This method does not call InitAppoCount. After the hashes and cache are
					// refreshed, only modelChangedDelegate is fired.
					changeUser.BuildRecurringAppointmentsContentHash( false, ActingUser );
					changeUser.BuildRecurringCache( DateTime.Now.AddMonths( -1 ),
						DateTime.Now.AddMonths( 2 ), ActingUser );
					changeUser.BuildAppointmentsContentHash( false, ActingUser );
					changeUser.BuildContentHash( false, ActingUser );

					content.AddAppointment( changeUser, iterateAppo, ActingUser );
				}
				else
				{
					// The appointment passed in is changed directly, without looking it up in
					// changeUser.
					appo.DoRemind = false;

					appo.BuildContentHash( false, ActingUser );

					changeUser.BuildAppointmentsContentHash( false, ActingUser );
					changeUser.BuildContentHash( false, ActingUser );

					content.AddAppointment( changeUser, appo, ActingUser );
				}

				if ( modelChangedDelegate != null )
					modelChangedDelegate();
			}
			catch( Exception ex )
			{
				Debug.WriteLogLine( ex );
				return null;
			}
			return content;
		}

		//----------------------------------------------------------------------

		public ModelContent ChangeLocalAppointmentShiftReminder( Appointment appo, User changeUser, DateTime shiftTo )
		{
			// Moves the reminder of a single appointment to shiftTo. For a recurring appointment
			// no field changes, but the hashes are still rebuilt and the appointment still goes
			// into the content.
			ModelContent content = null;
			try
			{
				content = new ModelContent();

				string origAppoId = appo.OriginalOccurrenceId;

				if ( appo.IsRecurring == false )
				{
					appo.RemindTime = shiftTo;
				}

				appo.BuildContentHash( false, ActingUser );

				// Only the plain appointment hash and the user hash are refreshed; the recurring
				// hash and cache are left alone, and InitAppoCount is not called.
				changeUser.BuildAppointmentsContentHash( false, ActingUser );
				changeUser.BuildContentHash( false, ActingUser );

				content.AddAppointment( changeUser, appo, ActingUser );

				if ( modelChangedDelegate != null )
					modelChangedDelegate();
			}
			catch( Exception ex )
			{
				Debug.WriteLogLine( ex );
				return null;
			}
			return content;
		}

		//----------------------------------------------------------------------

		public ModelContent ChangeLocalAppointment( Appointment shiftedAppo,
			TimeSpan timeShift, bool shiftStart, bool shiftEnd )
		{
			// Resizes or moves an appointment for all its holders. shiftStart moves the start
			// together with its reminder and pattern, and shiftEnd moves only the end. Example:
			// with shiftStart false and shiftEnd true, only End grows by timeShift.
			ModelContent content = null;

			try
			{
				content = new ModelContent();


				string origAppoId = shiftedAppo.OriginalOccurrenceId;
				string[] userIds = GetUsersForItemId( origAppoId, true, false, false );

				DateTime oldStartDate = shiftedAppo.Start.Date;
				DateTime resultDate = shiftedAppo.Start.Add( timeShift ).Date;
				// days is computed the same way as in the move method, but it is used only when
				// shiftStart is set.
				int days = ( resultDate - oldStartDate ).Days;

				foreach( string userId in userIds )
				{
					User iterateUser = GetUserForId( userId );
					if ( iterateUser != null )
					{
						Appointment iterateAppo = iterateUser.GetAppointmentForId( origAppoId, true );
						if ( shiftStart )
						{
							iterateAppo.Start = iterateAppo.Start.Add( timeShift );
							
							// The reminder follows the start, with the same MinValue and MaxValue
							// guard as in the move method, so it keeps its offset from the start.
							if ( iterateAppo.RemindTime > DateTime.MinValue && iterateAppo.RemindTime < DateTime.MaxValue )
								iterateAppo.RemindTime = iterateAppo.RemindTime.Add( timeShift );
							if ( iterateAppo.IsRecurring )
								iterateAppo.Recurrance.ShiftBy( timeShift, days );
						}
						// The end is shifted on its own. With both flags set, the appointment
						// keeps its length; with both clear, only hashes and cache are rebuilt.
						if ( shiftEnd )
						{
							iterateAppo.End = iterateAppo.End.Add( timeShift );
						}

						iterateAppo.BuildContentHash( false, ActingUser );

						iterateUser.BuildAppointmentsContentHash( false, ActingUser );
						iterateUser.BuildContentHash( false, ActingUser );

						iterateUser.BuildRecurringAppointmentsContentHash( false, ActingUser );
						iterateUser.BuildRecurringCache( DateTime.Now.AddMonths( -1 ),
							DateTime.Now.AddMonths( 2 ), ActingUser );
						content.AddAppointment( iterateUser, iterateAppo, ActingUser );
					}
				}

				InitAppoCount();
				if ( modelChangedDelegate != null )
					modelChangedDelegate();
			}
			catch( Exception ex )
			{
				Debug.WriteLogLine( ex );
				return null;
			}
			return content;
		}
		//----------------------------------------------------------------------

		public ModelContent CreateLocalTodo( string todoId,
			bool done, DateTime deadLine, bool doRemind, DateTime remindTime,
			int priority, string categoryId,
			string locationText,
			bool isPrivate, string subject, string body,
			string[] participatingUsers, bool deleted, bool archived )
		{
			ModelContent content = null;
			try
			{

				content = new ModelContent();
				string[] oldUsers = new string[0];
				// The user set comes from participatingUsers alone, because the old list passed in
				// is empty.
				List<User> newUsers = FindAddedEntries( oldUsers, participatingUsers );
				StringBuilder userIdStringBuilder = new StringBuilder();
				foreach( string str in participatingUsers )
					userIdStringBuilder.Append( str );
				userIdStringBuilder.ToString();

				foreach( User newUser in newUsers )
				{
					Todo newTodo = new Todo( todoId, true, ActingUser );

					User changesUser = (User)newUser.Clone( User.CloneMethod.CloneCreateNewCollections );

					newTodo.Done = done;
					newTodo.Priority = priority;
					newTodo.Deadline = deadLine;
					newTodo.SetSubject( subject );
					newTodo.SetBody( body );

					newTodo.CategoryId = categoryId;
					newTodo.SetLocation( locationText );
					newTodo.DoRemind = doRemind;
					newTodo.RemindTime = remindTime;
					newTodo.IsPrivate = isPrivate;
					newTodo.Deleted = deleted;
					newTodo.Archived = archived;

					newUser.AddTodo( newTodo, false, ActingUser );
					newTodo.BuildContentHash( false, ActingUser );
					newUser.BuildTodosContentHash( false, ActingUser );
					newUser.BuildContentHash( false, ActingUser );

					content.AddTodo( newUser, newTodo, ActingUser );
				}

				if ( modelChangedDelegate != null )
					modelChangedDelegate();
			}
			catch( Exception ex )
			{
				Debug.WriteLogLine( ex );
				return null;
			}
			return content;
		}

		//----------------------------------------------------------------------

		public ModelContent CreateLocalTodo( Todo todoTemplate )
		{
			ModelContent content = null;
			try
			{
				content = new ModelContent();
				// Collects the users tied to the template's ItemId; unknown and deleted users are
				// skipped below.
				string[] userIds = GetUsersForItemId( todoTemplate.ItemId, false, true, true );
				// One new id is shared by all copies of the template.
				string newTodoId = InfoItem.CreateId();

				foreach( string userId in userIds )
				{
					User newUser = GetUserForId( userId );
					if ( newUser == null )
						continue;

					if ( newUser.Deleted )
						continue;

					Todo newTodo = todoTemplate.CloneWithNewId( newTodoId );
					// Each copy starts neither deleted nor archived, whatever the template's flags
					// were.
					newTodo.Deleted = false;
					newTodo.Archived = false;

					User changesUser = (User)newUser.Clone( User.CloneMethod.CloneCreateNewCollections );

					newUser.AddTodo( newTodo, false, ActingUser );
					newTodo.BuildContentHash( false, ActingUser );
					newUser.BuildTodosContentHash( false, ActingUser );
					newUser.BuildContentHash( false, ActingUser );

					content.AddTodo( newUser, newTodo, ActingUser );
				}

				if ( modelChangedDelegate != null )
					modelChangedDelegate();
			}
			catch( Exception ex )
			{
				Debug.WriteLogLine( ex );
				return null;
			}
			return content;
		}

		//----------------------------------------------------------------------

		public ModelContent DeleteLocalTodo( List<User> deleteForUsers, Todo todo )
		{
			ModelContent content = null;
			try
			{
				content = new ModelContent();

				foreach( User user in deleteForUsers )
				{
					Todo oldTodo = user.GetTodoForId( todo.ItemId, true );
					if ( oldTodo != null )
						content.AddTodo( user, oldTodo, ActingUser );
					
					user.DeleteTodo( todo.ItemId, ActingUser );

					user.BuildTodosContentHash( false, ActingUser );
					user.BuildContentHash( false, ActingUser );
				}

				if ( modelChangedDelegate != null )
					modelChangedDelegate();
			}
			catch( Exception ex )
			{
				Debug.WriteLogLine( ex );
				return null;
			}
			return content;
		}


	}
}
