/*
 * Holds the latest status message and log message, raising a change event from each setter. The
 * events use empty arguments, so listeners must read the property back to get the new message.
 */
using System;
using Brimeto.Xnp.Common.HelpClasses;

namespace Brimeto.Xnp.Common.Models
{
    internal class LogModel : ILogModel
    {
        #region Private fields

        private LogMessage _statusString;
        private LogMessage _logString;

        #endregion

        #region Events

        public event EventHandler StatusStringChanged;
        public event EventHandler LogStringChanged;

        #endregion

        #region Properties

	    public LogMessage StatusString
	    {
	        get { return _statusString; }
	        // Raises StatusStringChanged on every assignment, including the same message or null,
	        // without comparing against the old value.
	        set
	        {
	            _statusString = value;
                OnStatusStringChanged();
	        }
	    }

	    public LogMessage LogString
	    {
	        get { return _logString; }
	        set
	        {
	            _logString = value;
                OnLogStringChanged();
	        }
	    }

	    #endregion

        #region Event calls

        private void OnStatusStringChanged()
        {
            if (StatusStringChanged != null)
            {
                // Sends no data; handlers read StatusString or LogString from the sender.
                StatusStringChanged(this, new EventArgs());
            }
        }

        private void OnLogStringChanged()
        {
            if (LogStringChanged != null)
            {
#pragma warning disable CCN0015 // Using var keyword: never 
                LogStringChanged(this, new EventArgs());
#pragma warning restore CCN0015 // Using var keyword: error
            }
        }
        #endregion
    }
}
