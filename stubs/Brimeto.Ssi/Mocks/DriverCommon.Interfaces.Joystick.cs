// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Interfaces.Joystick: the
// joystick feature base and its turn objects. Written from the callers in this repository.
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.Joystick;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Joystick
{
    public abstract class SsiJoystickBase : ISsiJoystick
    {
        public InterfaceType InterfaceType
        {
            get { return InterfaceType.Joystick; }
        }

        public TurningState TurningState { get; protected set; }

        public bool IsSupported(JoystickTurnType turnType)
        {
            return ListSupportedTurnTypes().Contains(turnType);
        }

        public abstract IEnumerable<JoystickTurnType> ListSupportedTurnTypes();

        public abstract IJoystickTurn CreateTurn(JoystickTurnType turnType);

        public abstract void StartJoystick(IJoystickTurn turn);

        public abstract void StopJoystick();

        /// <summary>
        /// The horizontal and vertical angle rates of a turn. Positive speeds turn right and up;
        /// up lowers the vertical (zenith) angle in face one and raises it in face two. A preset
        /// turns at its speed along the preset direction.
        /// </summary>
        public static void MapJoystickTurnToDirection(IJoystickTurn turn, bool isFace1, out double horizontalSpeed, out double verticalSpeed)
        {
            var right = 0.0;
            var up = 0.0;
            if (turn is IJoystickTurnVariableDirection variable)
            {
                right = variable.HorizontalSpeed;
                up = variable.VerticalSpeed;
            }
            else if (turn is IJoystickTurnPresetDirection preset)
            {
                var name = preset.Preset.ToString();
                right = name.EndsWith("Right") ? preset.Speed : name.EndsWith("Left") ? -preset.Speed : 0.0;
                up = name.StartsWith("Up") ? preset.Speed : name.StartsWith("Down") ? -preset.Speed : 0.0;
            }
            else
            {
                throw new ArgumentException("Unsupported joystick turn.", nameof(turn));
            }
            horizontalSpeed = right;
            verticalSpeed = isFace1 ? -up : up;
        }

        public IAsyncResult BeginStartJoystick(IJoystickTurn turn, AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod(StartJoystick, turn, callback, state);
        }

        public void EndStartJoystick(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        public IAsyncResult BeginStopJoystick(AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod(StopJoystick, callback, state);
        }

        public void EndStopJoystick(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }
    }

    public class JoystickTurnPresetDirection : IJoystickTurnPresetDirection
    {
        public JoystickTurnPresetDirection(double maximumSpeed)
        {
            MaximumSpeed = maximumSpeed;
        }

        public JoystickTurnType Type
        {
            get { return JoystickTurnType.PresetDirection; }
        }

        public virtual DirectionPreset Preset { get; set; }

        public virtual double Speed { get; set; }

        public double MaximumSpeed { get; private set; }
    }

    public class JoystickTurnVariableDirection : IJoystickTurnVariableDirection
    {
        public JoystickTurnVariableDirection(double maximumSpeed)
        {
            MaximumSpeed = maximumSpeed;
        }

        public JoystickTurnType Type
        {
            get { return JoystickTurnType.VariableDirection; }
        }

        public double HorizontalSpeed { get; set; }

        public double VerticalSpeed { get; set; }

        public double MaximumSpeed { get; private set; }
    }
}
