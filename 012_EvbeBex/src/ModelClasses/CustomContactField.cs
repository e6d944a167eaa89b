/*
 * Describes a user-defined contact field: its value type, label, description, display position and
 * text or numeric formatting. It is an InfoItem whose content hash covers every descriptive value.
 * The constructor and every property setter recompute the hash, which also stamps the modification
 * time and, when Model.Instance has an acting user, that user's id. Fields sort by display index
 * through CompareTo.
 */
using System;
using System.Text;

namespace EvbeBex.ModelClasses
{
    [Serializable()]
    public class CustomContactField : InfoItem, IComparable
    {

      Type type;
      string name; 
      string description;
      int displayIndex;
      int rows = 1; // number of visible text rows for multiline text
      byte decimals = 2; // decimals used for numeric and currency

      public CustomContactField (string itemId, string name, Type type, int displayIndex, string description, int rows, byte decimals) 
      {
        // Must exist before BuildContentHash runs, because that method writes into its array.
        contentHash= new HashObject();

        this.itemId = itemId;
        this.name = name;
        this.type = type;
        this.displayIndex = displayIndex;
        this.description = description;
        this.rows = rows;
        this.decimals = decimals;
        BuildContentHash();
      }

      public void BuildContentHash ()
      {
        BuildContentHash(false, null);
      }

      /// <summary>
      /// The modifier id comes from Model.Instance.ActingUser; the actingUser and
      /// forceSubItemUpdate arguments are not read.
      /// </summary>
      public override void BuildContentHash(bool forceSubItemUpdate, User actingUser) 
      {

        // The eight values are concatenated without separators and hashed with MD5 over UTF-8, so
        // a change to any of them normally gives a new hash. A null type throws here.
        StringBuilder sb = new StringBuilder ();
        sb.Append (archived);
        sb.Append (type.Name);
        sb.Append (deleted);
        sb.Append (name);
        sb.Append (displayIndex);
        sb.Append (description);
        sb.Append (rows);
        sb.Append (decimals);
        contentHash.array = Utilities.MD5Hasher.ComputeHash (Encoding.UTF8.GetBytes (sb.ToString()));
        timestamp = DateTime.Now;

        if (Model.Instance.ActingUser != null) 
        {
          lastModifiedByUserId = Model.Instance.ActingUser.ItemId;
        }
      }

      public override bool Deleted {
        get { return deleted; }
        set { 
          deleted = value;
          BuildContentHash();
        }
      }

      public override bool Archived {
        get { return archived; }
        set { 
          archived = value;
          BuildContentHash();
        }
      }

      public string Name 
      {
        get {
          return name;
        }
        set {
          name = value;
          BuildContentHash();
        }
      }
      
      public Type Type {
        get { return type; }
        set { 
          type= value;
          BuildContentHash();
        }
      }      
      
      public int DisplayIndex {
        get { return displayIndex; }
        set { 
          displayIndex= value;
          BuildContentHash();
        }
      }
      
      
      public string Description {
        get { return description; }
        set { 
          description= value;
          BuildContentHash();
        }
      }
      
      public int Rows {
        get { return rows; }
        set { 
          rows= value;
          BuildContentHash();
        }
      }

      public byte Decimals {
        get { return decimals; }
        set { 
          decimals= value;
          BuildContentHash();
        }
      }

      public override string ToString() 
      {
        // For example, a field named Budget of type Decimal shows as "Budget (Decimal)".
        return Name + " (" + Type.Name + ")"; 
      }

      
      #region IComparable Members

      /// <summary>
      /// Orders by display index only; equal indexes give 0 and a non-field argument gives 1.
      /// </summary>
      public int CompareTo(object obj)
      {
        CustomContactField cf = obj as CustomContactField;
        if (cf != null)
        {
          // A larger index on the other field returns -1, so sorting is ascending: with indexes 2
          // and 5, this field comes first.
          if (cf.DisplayIndex > this.DisplayIndex)
          {
            return -1;
          }
          else if (cf.DisplayIndex == this.DisplayIndex)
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
          return 1;
        }
      }

      #endregion
    }
}
