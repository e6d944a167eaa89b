using System;
using System.Collections.Generic;
using System.Text;
using EvbeBex.Resources;

namespace EvbeBex.ModelClasses
{
  /// <summary>
  /// Summary description for Todo.
  /// </summary>
  [Serializable]
  public class Todo : InfoItem, IComparable
  {
    //for: "todo's to be done" due in: xx days / weeks
    public static int DaysBeforeUrgent= 14;
    bool done;
    int priority;
    DateTime deadline;
    string subject;
    string body;
    DateTime remindTime;
    string location;
    bool doRemind;
    string categoryId;
    bool isPrivate;

    public Todo (string itemId, bool newTodo, User actingUser) 
    {
      body = "";
      location = "";
      subject = "";
      contentHash= new HashObject();
      this.itemId = itemId;
      if (newTodo && actingUser != null)
      {
        createdByUserId = actingUser.ItemId;
      }
    }
    
    void BuildContentHash (User actingUser)
    {
      BuildContentHash(false, actingUser);
    }

    public override void BuildContentHash(bool forceSubItemUpdate, User actingUser) 
    {

      // Twelve values are joined without separators, with dates as ticks, and hashed with MD5 over
      // UTF-8; the acting user, when given, becomes the last modifier.
      StringBuilder sb = new StringBuilder ();
      sb.Append (remindTime.Ticks);
      sb.Append (archived);
      sb.Append (body);
      sb.Append (categoryId);
      sb.Append (deleted);
      sb.Append (deadline.Ticks);
      sb.Append (done);
      sb.Append (doRemind);
      sb.Append (isPrivate);
      sb.Append (location);
      sb.Append (priority);
      sb.Append (subject);
      contentHash.array = Utilities.MD5Hasher.ComputeHash (Encoding.UTF8.GetBytes (sb.ToString()));
      timestamp = DateTime.Now;
      if (actingUser != null)
      {
        lastModifiedByUserId = actingUser.ItemId;
      }
    }

    public bool PrivateProtected (User actingUser, Model model)
    {
      try
      {
        if (this.isPrivate)
        {
          // The acting user's id is compared in full with the ids of the users holding this todo.
          if (actingUser != null  &&  Array.IndexOf(model.GetUsersForItemId(this.ItemId, false, true, false), actingUser.ItemId) >= 0)
          {
            return false;
          }
          else
          {
            return true;
          }
        }
        else
        {
          return false;
        }
      }
      catch(Exception ex)
      {
        Debug.WriteLogLine(ex);
        return this.isPrivate;
      }
    }

    #region Properties
    public override bool Deleted {
      get { return deleted; }
      set { 
        deleted = value;
      }
    }

    public override bool Archived {
      get { return archived; }
      set { 
        archived = value;
      }
    }


    public DateTime Deadline {
      get { return deadline; }
      set { 
        deadline= value;
      }
    }


    public string CategoryId {
      get { return categoryId; }
      set { 
        categoryId= value;
      }
    }

    public bool Done {
      get { return done; }
      set { 
        done= value;
      }
    }


    public DateTime RemindTime {
      get { return remindTime; }
      set { 
        remindTime= value;
      }
    }


    public bool IsPrivate {
      get { return isPrivate; }
      set { 
        isPrivate= value;
      }
    }


    /// <summary>
    /// Unfiltered body; Body applies the privacy check instead.
    /// </summary>
    public string RawBody
    {
      get { return body; }
    }

    public string Body (User actingUser, Model model)
    {
      if (PrivateProtected(actingUser, model))
      {
        return Strings.PRIVATE_STRING;
      }
      else
      {
        return body;
      }
    }
    public void SetBody(string body)
    {
      this.body = body;
    }


    public bool DoRemind {
      get { return doRemind; }
      set { 
        doRemind= value;
      }
    }

    public string RawLocation 
    {
      get { return location; }
    }


    public string Location (User actingUser, Model model)
    {
      if (PrivateProtected(actingUser, model))
      {
        return Strings.PRIVATE_STRING;
      }
      else
      {
        return location;
      }
    }
    public void SetLocation(string location)
    {
      this.location = location;
    }

    public int Priority {
      get { return priority; }
      set { 
        priority= value;
      }
    }


    public string RawSubject
    {
      get { return subject; }
    }

    public string Subject (User actingUser, Model model)
    {
      if (PrivateProtected(actingUser, model))
      {
        return Strings.PRIVATE_STRING;
      }
      else
      {
        return subject;
      }
    }

    
    public void SetSubject(string subject)
    {
      this.subject = subject;
    }

    #endregion properties


    #region GUI Component Bindings

    /// <summary>
    /// for using a todo as IReminder in GUI components
    /// </summary>
    /// <param name="actingUser"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    public string InfoText (User actingUser, Model model)
    {
      if (PrivateProtected(actingUser, model))
      {
        return Strings.PRIVATE_STRING;
      }
      else
      {
        return subject; 
      }
    }

    /// <summary>
    /// bool value, that tells, if this todo has passed the "barrier" for becoming "urgent"
    /// </summary>
    public bool UrgencyBarrierPassed
    {
      get
      {
        // With the default of 14 and a deadline 10 days ahead, now plus 14 days is past the
        // deadline, so the result is true. Overdue deadlines and an unset (minimum) deadline are
        // also true.
        if (DateTime.Now.AddDays(DaysBeforeUrgent) >= Deadline)
        {
          return true;
        }
        else
        {
          return false;
        }
      }
    } 

    /// <summary>
    /// classification of todo in one of the three categories
    /// </summary>
    public TodoClassification Classification
    {
      get
      {
        if (Done)
        {
          return TodoClassification.TodoDone;
        }
        else if (UrgencyBarrierPassed)
        {
          return TodoClassification.TodoUrgent;
        } 
        else
        {
          return TodoClassification.TodoNormal;
        }
      }
    }

    /// <summary>
    /// Builds a new list on each call. The thirteen names follow the column order of
    /// MemberValuesCSV, with the category id exported under "category".
    /// </summary>
    public static List<string> MemberNames
    {
      get
      {
        List<string> columnNames = new List<string>();
        columnNames.Add("itemId"); 
        columnNames.Add("deleted"); 
        columnNames.Add("timestamp"); 
        columnNames.Add("done"); 
        columnNames.Add("body"); 
        columnNames.Add("priority"); 
        columnNames.Add("deadline"); 
        columnNames.Add("subject"); 
        columnNames.Add("location"); 
        columnNames.Add("doRemind"); 
        columnNames.Add("remindTime"); 
        columnNames.Add("isPrivate"); 
        columnNames.Add("category"); 
        return columnNames;
      }
    }

    /// <summary>
    /// Values are quoted and embedded quotes in text fields are doubled; dates and booleans use the current
    /// culture format.
    /// </summary>
    public string MemberValuesCSV
    {
      get
      {
        StringBuilder sb = new StringBuilder();
        sb.Append("\"").Append(itemId).Append("\",");
        sb.Append("\"").Append(deleted).Append("\",");
        sb.Append("\"").Append(timestamp).Append("\",");
        sb.Append("\"").Append(done).Append("\",");
        sb.Append("\"").Append(body.Replace("\"", "\"\"")).Append("\",");
        sb.Append("\"").Append(priority).Append("\",");
        sb.Append("\"").Append(deadline).Append("\",");
        sb.Append("\"").Append(subject.Replace("\"", "\"\"")).Append("\",");
        sb.Append("\"").Append(location.Replace("\"", "\"\"")).Append("\",");
        sb.Append("\"").Append(doRemind).Append("\",");
        sb.Append("\"").Append(remindTime).Append("\",");
        sb.Append("\"").Append(isPrivate).Append("\",");
        // The last value has no trailing comma, so each row has thirteen quoted columns; a null
        // category gives an empty pair of quotes.
        sb.Append("\"").Append(CategoryId).Append("\"");
        return sb.ToString();
      }
    }

    public int CompareTo(object obj)
    {
      Todo otherTodo = (Todo) obj;
      if (otherTodo.Classification != this.Classification)
      {
        if (this.Classification < otherTodo.Classification)
        {
          return -1;
        }
        else if (Classification == otherTodo.Classification)
        {
          return 0;
        }
        else
        {
          return 1;
        }
      }
      else
      {
        if (otherTodo.Deadline < this.Deadline)
        {
          return 1;
        }
        else if (otherTodo.Deadline > this.Deadline)
        {
          return -1;
        }
        else
        {
          return 0;
        }
      }
    }
    #endregion

    internal Todo CloneWithNewId(string newId)
    {
      try
      {
        // MemberwiseClone makes a shallow copy, so reference-type fields are shared with the
        // original; only the id is replaced.
        Todo t = (Todo) this.MemberwiseClone();
        t.itemId = newId;
        return t;
      }
      catch (Exception ex)
      {
        Debug.WriteLogLine(ex);
        // The failure is logged and returned as null, so callers have to check the result.
        return null;
      }
    }
  }
}
