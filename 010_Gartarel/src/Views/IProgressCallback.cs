namespace Gartarel.Views
{
	/// <summary>
	/// Interface for Long running operations that shall display informations about the progress
	/// </summary>
	public interface IProgressCallback
	{
		/// <summary>
		/// Starts progress reporting with the given range; the overload without arguments starts it
		/// with no range.
		/// </summary>
		void Begin(int minimum, int maximum);
		void Begin();
		void SetRange(int minimum, int maximum);
		void SetText(string text);
		void StepTo(int val);
		void Increment(int val);
		/// <summary>
		/// Polled by the long running operation so it can stop early when true.
		/// </summary>
		bool IsAborting{get;}
		void End();
	}
}
