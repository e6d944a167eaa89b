/*
 * Holds one named, typed value and sorts by MemberName. CompareTo logs any failure, such as a null
 * or wrong-typed argument or a null own MemberName, and reports the two as equal (0).
 */
using System;

namespace EvbeBex.ModelClasses
{
	public class AppointmentData : IComparable
	{
		public string MemberName;
		public Type Type;
		public object Value;

		public override string ToString()
		{
			return string.Format("{0} ({1}) - {2}", MemberName, Type.ToString(), Value);
		}

		#region IComparable Members
		public int CompareTo(object obj)
		{ 
			try
			{
				return this.MemberName.CompareTo(((AppointmentData)obj).MemberName);
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return 0;
			}
		}
		#endregion
	}
}
