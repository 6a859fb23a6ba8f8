/*
 * Wraps the report that is handed to handlers of the exercise finished event, read back through
 * the Report property.
 */
using System;
using FirstKeysCore.Reports;

namespace FirstKeysCore
{
    /// <summary>
    /// Exercise Finished Event
    /// </summary>
    public class ExerciseFinishedEventArgs : EventArgs
    {
        private IReport _report;
        public IReport Report { get { return _report; } }
        
        public ExerciseFinishedEventArgs(IReport Report)
        {
            _report = Report;
        }
    }
}
