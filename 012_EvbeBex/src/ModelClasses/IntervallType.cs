/*
 * Lists four interval kinds by days, months, years or selected weekdays.
 */
namespace EvbeBex.ModelClasses {
	public enum IntervallType {NDays, NMonths, NYears, SomeWeekdays}
}
