/*
 * Event data for progress reports: a min/max range, the current position and a message, plus flags
 * for whether the operation completed and whether it succeeded.
 */
using System;

#pragma warning disable 1591

namespace BLL
{
    public class ProgressEventArgs : EventArgs
    {
        public int MinValue {get; set;}
        public int MaxValue {get; set;}
        public int CurrentValue {get; set;}
        public string Message { get; set; }
        
        public bool Completed { get; set; }
        public bool Success { get; set; }
    

        /// <summary>
        /// Leaves Completed and Success false; the six-argument overload sets both for a final
        /// report.
        /// </summary>
        public ProgressEventArgs(int min, int max, int current, string msg)
        {
            MinValue = min;
            MaxValue = max;
            CurrentValue = current;
            Message = msg;
        }
        public ProgressEventArgs(int min, int max, int current, string msg, bool completed, bool success)
        {
            MinValue = min;
            MaxValue = max;
            CurrentValue = current;
            Message = msg;
            Completed = completed;
            Success = success;
        }
    }

}
