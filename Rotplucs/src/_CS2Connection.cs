/*
 * Opens a DirectInput game controller and turns its axes, hat and buttons into camera rotation and
 * movement offsets. StartCS2 takes the first attached device that is not named SpaceNavigator and
 * returns false when there is none. Update must run before the Get methods or Reset are read,
 * since it fills state, buttonData and POV.
 */
using System;
using System.Collections.Generic;
using SlimDX.DirectInput;
using Microsoft.Xna.Framework;

namespace Rotplucs
{
    public class _CS2Connection
    {
        private Joystick joystick;
        private JoystickState state;
        private bool[] buttonData;
        private int[] POV;

        public bool Reset;

        internal bool StartCS2()
        {
            DirectInput directInput = new DirectInput();
            IList<DeviceInstance> devices = directInput.GetDevices(DeviceClass.GameControl, DeviceEnumerationFlags.AttachedOnly);
            foreach (DeviceInstance device in devices)
            {
                if (device.InstanceName != "SpaceNavigator")
                {
                    joystick = new Joystick(directInput, device.InstanceGuid);
                    break;
                }
            }

            if (joystick == null)
            {
                // With no controller chosen the DirectInput object is released and the caller
                // discards this connection.
                directInput.Dispose();
                return false;
            }

            joystick.Acquire();


            return true;
        }
        internal void Update()
        {
            state = joystick.GetCurrentState();
            buttonData = state.GetButtons();
            POV = state.GetPointOfViewControllers();
            Reset = buttonData[0];
        }
        internal Vector3 GetRotationOffset()
        {
            // Dividing by 6553.6 gives tenths of 65536, e.g. X = 32768 gives 5, then 0.5 − 0.41 =
            // 0.09, times 0.1 gives 0.009.
            int x = (int)(state.X / 6553.6f);
            int y = (int)(state.Y / 6553.6f);

            return (new Vector3(x/10.0f,y/10.0f,state.RotationZ/65536.0f)- new Vector3(0.41f,0.37f,0.5f)) * 0.1f;
        }
        internal Vector3 GetPositionOffset()
        {
            float pov = POV[0];
            int x, z;
            if (pov == -1)
            {
                x = 0;
                z = 0;
            }
            else
            {
                // The hat value is divided by 100 to get degrees, e.g. 9000 gives 90°, so x =
                // round(sin 90°) = 1 and z = 0; at 45° both round to 1.
                pov /= 100;

                x = (int)Math.Round(Math.Sin(Helper.ToRadian(pov)),0);
                z = (int)Math.Round(Math.Cos(Helper.ToRadian(pov)),0);
            }

            int y = 0;

            // Button 1 moves up and wins over button 2, which moves down.
            if (buttonData[1]) y=1;
            else if (buttonData[2]) y =-1;

            int speed = 5;

            // The hat's z goes into the Y component and the button value into Z, each step scaled
            // by 5.
            return new Vector3(x,z,y)*speed;
        }
    }
}
