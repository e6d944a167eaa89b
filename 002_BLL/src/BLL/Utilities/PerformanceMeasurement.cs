#define BETA

using BLL;
using System.Diagnostics;


namespace BLL.Utilities
{
    /// <summary>
    /// For performance measurement
    /// </summary>
    public class Wurst
    {
        public double StartTime;

        /// <summary>
        /// Create the stopwatch of the class
        /// </summary>
        public Wurst()
        {
            Watch = new Stopwatch();
        }

        /// <summary>
        /// Start the tracer
        /// </summary>
        public void Start()
        {
        }

        /// <summary>
        /// Stop the tracer
        /// </summary>
        public void Stop()
        {
        }

        /// <summary>
        /// Set and get the name of the method
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Set and get the name of the class
        /// </summary>
        public string Class { get; set; }

        /// <summary>
        /// Start and Stop do nothing, so ToString reports time only if the caller drives Watch
        /// directly.
        /// </summary>
        public Stopwatch Watch { get; set; }

        public override string ToString()
        {
            return Class + "." + Name + " [" + Watch.Elapsed.TotalMilliseconds.ToString() + " ms]";
        }
    }

    public class Threading
    {
        public Threading()
        {
        }

        /// <summary>
        /// die Bezeichnung einer neuen void Funktion, deren Parametertypen und Names wird eingeführt
        /// </summary>
        public delegate void VoidDelegate();
    }
}
