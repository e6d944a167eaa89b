/*
 * Expands one user's recurring appointment templates into concrete occurrences and keeps them in a
 * Hashtable. Each key is a date and each value is the List<Appointment> of occurrences on that
 * day. cachStart..cacheEnd records the range the table was last built for. GetAppointments first
 * widens the table when a request reaches outside that range, then concatenates the per-day lists.
 * BuildCache(public) clears the table and rebuilds it. ExpandCache keeps existing entries and adds
 * only dates that lie outside the previous range.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace EvbeBex.ModelClasses
{
	[Serializable()]
	public class AppointmentCache : ISerializable
	{
		private User user;
		private Hashtable userCache;
		/// <summary>
		/// Both bounds start at DateTime.MinValue. Any first GetAppointments whose end is later
		/// than that therefore triggers an expansion.
		/// </summary>
		private DateTime cachStart;
		private DateTime cacheEnd;

		public AppointmentCache(User user)
		{
			this.user = user;
			userCache = new System.Collections.Hashtable();
		}

		public void BuildCache(DateTime start, DateTime end, User actingUser)
		{
			BuildCache(start, end, true, actingUser);
		}

		/// <summary>
		/// After a successful pass the cached range is set to exactly start..end, replacing the old
		/// range rather than merging with it. If the outer try fails, the old range stays.
		/// </summary>
		private void BuildCache(DateTime start, DateTime end, bool rebuildKnownCache, User actingUser)
		{
			try
			{
				// A full rebuild starts from an empty table; expanding keeps the dates
				// already cached.
				if (rebuildKnownCache)
					userCache = new Hashtable();
				foreach (Appointment templateAppo in user.recurringAppointments.Values)
				{
					try
					{
						if (templateAppo.Deleted)
							continue;
						DateTime effectiveEnd = templateAppo.Recurrance.CalculatedEnd;
						// Skips a template whose recurrence window does not overlap the requested
						// start..end at all.
						if (effectiveEnd < start ||
							templateAppo.Recurrance.Start > end)
						{
							continue;
						}

						// templateAppo.recurrance always begins at the same time and ends the same 
						// duration later, so, we must only compare the date of the appointment
						// (time is always midnight)
						for (DateTime cacheDate = templateAppo.Start;
							cacheDate <= end && cacheDate <= effectiveEnd;
							)
						{
							// Rebuilding the cache for already known cache date maybe not needed
							// because the appointmentList for a date does not change within the
							// cache.
							if (cacheDate >= cachStart && cacheDate <= cacheEnd && rebuildKnownCache != false ||
								(cacheDate < cachStart || cacheDate > cacheEnd))
							{
								// Reached for every date outside the previous cachStart..cacheEnd,
								// and for dates inside it only when rebuilding. Occurrences before
								// start are stepped over but not stored, because the loop always
								// begins at templateAppo.Start.
								if (cacheDate >= start)
								{
									Appointment appo = Appointment.FromTemplate(templateAppo, cacheDate, actingUser);
									if (appo != null)
									{
										// Keys use cacheDate.Date, matching the date.Date lookups
										// in GetAppointments whatever the time of day.
										if (userCache.ContainsKey(cacheDate.Date))
										{
											List<Appointment> list =
												(List<Appointment>)userCache[cacheDate.Date];
											list.Add(appo);
											userCache[cacheDate.Date] = list;
										}
										else
										{
											List<Appointment> list = new List<Appointment>();
											list.Add(appo);
											userCache[cacheDate.Date] = list;
										}
									}
								}
							}

							switch (templateAppo.Recurrance.Type)
							{
								case IntervallType.NDays:
									cacheDate = cacheDate.AddDays(templateAppo.Recurrance.Intervall);
									break;
								case IntervallType.NMonths:
									cacheDate = cacheDate.AddMonths(templateAppo.Recurrance.Intervall);
									break;
								case IntervallType.NYears:
									cacheDate = cacheDate.AddYears(templateAppo.Recurrance.Intervall);
									break;
								case IntervallType.SomeWeekdays:
									// Takes the next entry of ActiveDaysOfWeek, wrapping to the
									// first one after the last. DayOfWeek counts Sunday=0 to
									// Saturday=6. Example with active days {Monday(1),
									// Thursday(4)}: on Monday the step is 4-1=3, giving Thursday.
									// On Thursday, the last entry, the step is 6-4+1+1=4, giving
									// Monday. The step is positive only if the array is in
									// ascending weekday order.
									int dayOfWeek = (int)cacheDate.DayOfWeek;
									int indexOfCurrentDay = -1;
									for (int i = 0; i < templateAppo.Recurrance.ActiveDaysOfWeek.Length; i++)
									{
										if (templateAppo.Recurrance.ActiveDaysOfWeek[i] == cacheDate.DayOfWeek)
										{
											indexOfCurrentDay = i;
											break;
										}
									}
									int nextActiveDay = -1;
									int daysToAdd = -1;
									if (indexOfCurrentDay == templateAppo.Recurrance.ActiveDaysOfWeek.Length - 1)
									{
										nextActiveDay = (int) templateAppo.Recurrance.ActiveDaysOfWeek[0];
										daysToAdd = 6 - dayOfWeek + nextActiveDay +1 ; 
									}
									else
									{
										nextActiveDay = (int) templateAppo.Recurrance.ActiveDaysOfWeek[indexOfCurrentDay + 1];
										daysToAdd = nextActiveDay - dayOfWeek;
									}
									cacheDate = cacheDate.AddDays(daysToAdd);
									break;
							}
						}
					}
					catch (Exception ex)
					{
						// A failing template is logged together with its recurrence and skipped,
						// and the remaining templates are still processed.
						Debug.WriteLogLine(ex);
						Debug.WriteLogLine("  " + templateAppo.ToString());
						if (templateAppo.Recurrance != null)
						{
							Debug.WriteLogLine("  " + templateAppo.Recurrance.ToString());
						}
					}
				}
				cachStart = start;
				cacheEnd = end;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void ExpandCache(DateTime start, DateTime end, User actingUser)
		{
			BuildCache(start, end, false, actingUser);
		}

		/// <summary>
		/// Uses whatever range the cache currently covers. Before any build that is
		/// MinValue..MinValue, which yields an empty list.
		/// </summary>
		public List<Appointment> GetAppointments(User actingUser)
		{
			return GetAppointments(cachStart, cacheEnd, actingUser);
		}

		/// <summary>
		/// The end date is exclusive. Asking for Monday 00:00 to Wednesday 00:00 returns Monday's
		/// and Tuesday's lists. Results are ordered by day, and within a day by the order
		/// occurrences were added.
		/// </summary>
		public List<Appointment> GetAppointments(DateTime start, DateTime end, User actingUser)
		{
			// is cache smaller than requested?
			if (start < cachStart || end > cacheEnd)
			{
				ExpandCache(start, end, actingUser);
			}

			List<Appointment> result = new List<Appointment>();
			for (DateTime date = start;
				date < end;
				date = date.AddDays(1))
			{
				if (userCache.ContainsKey(date.Date))
				{
					List<Appointment> list = (List<Appointment>)userCache[date.Date];
					result.AddRange(list);
				}
			}
			return result;
		}

		#region ISerializable Member
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
		}

		protected AppointmentCache(SerializationInfo info, StreamingContext context)
		{
		}
		#endregion
	}
}
