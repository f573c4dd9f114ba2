// Stand-in for the SlimDX DirectInput library (game controller input): only the members that
// Rotplucs calls. No controller is attached to this machine, so GetDevices lists none.
using System;
using System.Collections.Generic;

namespace SlimDX.DirectInput
{
    public enum DeviceClass { GameControl }

    public enum DeviceEnumerationFlags { AttachedOnly }

    public class DeviceInstance
    {
        public string InstanceName;
        public Guid InstanceGuid;
    }

    public class DirectInput : IDisposable
    {
        // No native object stands behind this one, so there is nothing to release.
        public void Dispose()
        {
        }

        public IList<DeviceInstance> GetDevices(DeviceClass deviceClass, DeviceEnumerationFlags flags)
        {
            return new List<DeviceInstance>();
        }
    }

    /// <summary>
    /// A controller at rest: centred axes, no button held, hats centred.
    /// </summary>
    public class JoystickState
    {
        public int X = 32768, Y = 32768, RotationZ = 32768;
        private readonly bool[] buttons = new bool[128];
        private readonly int[] pointOfViewControllers = { -1, -1, -1, -1 };

        public bool[] GetButtons()
        {
            return buttons;
        }

        public int[] GetPointOfViewControllers()
        {
            return pointOfViewControllers;
        }
    }

    public class Joystick
    {
        private readonly JoystickState state = new JoystickState();

        public Joystick(DirectInput directInput, Guid instanceGuid)
        {
        }

        public void Acquire()
        {
        }

        public JoystickState GetCurrentState()
        {
            return state;
        }
    }
}
