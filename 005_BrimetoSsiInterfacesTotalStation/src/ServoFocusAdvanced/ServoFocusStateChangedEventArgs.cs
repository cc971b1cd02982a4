/*
 * Passes the servo focus state to handlers. It is held in a readonly field, so the value cannot
 * change after construction.
 */
using System;

namespace Brimeto.Ssi.Interfaces.TotalStation.ServoFocusAdvanced
{
	public class ServoFocusStateChangedEventArgs : EventArgs
	{
		private readonly ServoFocusState _servoFocusState;
		public ServoFocusStateChangedEventArgs(ServoFocusState servoFocusState)
		{
			this._servoFocusState = servoFocusState;
		}

		public ServoFocusState ServoFocusState
		{
			get
			{
				return this._servoFocusState;
			}
		}
	}
}
