/*
 * Holds serializable category and custom-field bookkeeping for the model, and provides two view
 * filters that decide whether a contact or an appointment is shown. Each filter's Match tests its
 * set criteria in turn and returns false at the first one that fails. Unset text criteria and null
 * category lists are skipped. Both filters log any exception and then return true, so an error
 * shows the item rather than hiding it.
 */
using System;
using EvbeBex;
using devBiz.Groupware;
using System.Collections;
using System.Collections.Generic;

namespace EvbeBex.ModelClasses
{
  [Serializable]
  public class ModelContentInfo
  {
    public HashObject customAppointmentCategoryHash;
    public HashObject customContactCategoryHash;
    public HashObject customContactFieldHash;

    public ArrayList allKnownCustomAppoCatIds;
    public ArrayList allKnownCustomContactCatIds;
    public ArrayList allKnownCustomContactFieldIds;
    
    /// <summary>
    /// The constructor replaces this list with one presized for the expected users.
    /// </summary>
    public List<UserContentInfo> allUserInfos = new List<UserContentInfo>();
    
    /// <summary>
    /// Creates the content info with room for the given number of users.
    /// </summary>
    /// <param name="userCount"></param>
    public ModelContentInfo (int userCount) 
    {
      
      // Only the capacity is set and the list starts empty; a negative count throws
      // ArgumentOutOfRangeException.
      this.allUserInfos = new List<UserContentInfo>(userCount);

    }
  }

  /// <summary>
  /// ViewFilter for contacts
  /// </summary>
  public class ContactViewFilter
  {
    /// <summary>
    /// Null means no category restriction; an empty list rejects every contact.
    /// </summary>
    public List<string> categoryIds;
    public string country;
    public string state;
    public string city;
    public string language;

    internal bool Match (Contact contact)
    {
      try
      {
        // Business and private values are joined, so a match in either address passes; null parts
        // join as empty text.
        string compContactCountries = contact.BusinessAddressCountry + contact.PrivateAddressCountry;
        if (!String.IsNullOrEmpty(country) 
          && String.IsNullOrEmpty(compContactCountries))
        {
          return false;
        }

        // Case-insensitive substring test: the filter "aust" against "Austria" compares "AUST"
        // with "AUSTRIA" and passes.
        if (!String.IsNullOrEmpty(country)
          && !compContactCountries.ToUpper().Contains(country.ToUpper()))
        {
          return false;
        }

        string compContactStates = contact.BusinessAddressState + contact.PrivateAddressState;
        if (!String.IsNullOrEmpty(state) 
          && String.IsNullOrEmpty(compContactStates))
        {
          return false;
        }

        if (!String.IsNullOrEmpty(state)
          && !compContactStates.ToUpper().Contains(state.ToUpper()))
        {
          return false;
        }

        string compContactCities = contact.BusinessAddressCity + contact.PrivateAddressCity;
        if (!String.IsNullOrEmpty(city) 
          && String.IsNullOrEmpty(compContactCities))
        {
          return false;
        }

        if (!String.IsNullOrEmpty(city)
          && !compContactCities.ToUpper().Contains(city.ToUpper()))
        {
          return false;
        }

        // A contact without a language fails the next check whenever a language filter is set,
        // before ToUpper could be called on null.
        string compContactLanguages = contact.Language;
        if (!String.IsNullOrEmpty(language) 
          && String.IsNullOrEmpty(compContactLanguages))
        {
          return false;
        }

        if (!String.IsNullOrEmpty(language)
          && !compContactLanguages.ToUpper().Contains(language.ToUpper()))
        {
          return false;
        }

        if (categoryIds != null
          && !categoryIds.Contains(contact.CategoryId))
        {
          return false;
        }

        return true;
      }
      catch (Exception ex)
      {
        Debug.WriteLogLine(ex);
        return true;
      }

    }
  }

  /// <summary>
  /// ViewFilter for appointments
  /// </summary>
  public class AppointmentViewFilter
  {
    /// <summary>
    /// Null or empty disables the location test; otherwise the appointment's location must contain
    /// this text, ignoring case.
    /// </summary>
    public string locationContains;

    /// <summary>
    /// The flags come in pairs: all-day/normal, reminder/no reminder, recurring/single and the busy
    /// states. Clearing both flags of a pair hides every appointment, and every flag defaults to
    /// true, so a new filter shows everything.
    /// </summary>
    public bool calAllDayAppointments =true;
    public bool calNormalAppointments =true;
    public bool calReminderAppointments =true;
    public bool calNonReminderAppointments =true;
    public bool calRecurringAppointments =true;
    public bool calNonRecurringAppointments =true;
    public bool calBusyAppts = true;
    public bool calFreeAppts = true;
    public bool calOOOAppts = true;

    public List<string> calCategoryIds;

    internal bool Match (Appointment appo)
    {
      try
      {
        // The location is read for the acting user of Model.Instance, so the text compared can
        // depend on that user.
        string appoLocation = appo.Location(Model.Instance.ActingUser, Model.Instance);
        if (!String.IsNullOrEmpty(locationContains) 
          && String.IsNullOrEmpty(appoLocation))
        {
          return false;
        }

        if (!String.IsNullOrEmpty(locationContains)
          && !appoLocation.ToUpper().Contains(locationContains.ToUpper()))
        {
          return false;
        }

        if (appo.IsAllDayEvent && !calAllDayAppointments)
        {
          return false;
        }
        if (!appo.IsAllDayEvent && !calNormalAppointments)
        {
          return false;
        }

        if (appo.DoRemind && !calReminderAppointments)
        {
          return false;
        }
        if (!appo.DoRemind && !calNonReminderAppointments)
        {
          return false;
        }

        if (appo.IsRecurring && !calRecurringAppointments)
        {
          return false;
        }
        if (!appo.IsRecurring && !calNonRecurringAppointments)
        {
          return false;
        }

        if (calCategoryIds != null
          && !calCategoryIds.Contains(appo.CategoryId))
        {
          return false;
        }

        // Only these three statuses can be hidden; any other busy value passes these checks.
        if (appo.Busy == Appointment.BusyStatus.Busy && !calBusyAppts)
        {
          return false;
        }
        if (appo.Busy == Appointment.BusyStatus.Free && !calFreeAppts)
        {
          return false;
        }
        if (appo.Busy == Appointment.BusyStatus.OutOfOffice && !calOOOAppts)
        {
          return false;
        }

        

        return true;
      }
      catch (Exception ex)
      {
        Debug.WriteLogLine(ex);
        return true;
      }
    }
  }


  
}
