/*
 * Holds one named, typed value, printed as "Name (Type) - value" and ordered by member name.
 */
using System;

namespace EvbeBex.ModelClasses
{
    public class ContactData : IComparable
    {
        public String MemberName;
        public Type Type;
        public Object Value;

        public override string ToString()
        {
                return String.Format("{0} ({1}) - {2}", MemberName, Type.ToString(), Value);
        }

        public Int32 CompareTo(Object obj)
        {
            try
            {
                ContactData compared = (ContactData)obj;
                // A null or non-ContactData argument, or a null MemberName, is logged and counted
                // as equal, returning 0.
                return MemberName.CompareTo(compared.MemberName);
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                return 0;
            }
        }
    }
}
