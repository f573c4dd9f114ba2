/*
 * Wraps a native arm driver through P/Invoke. The constructor starts the driver with a window
 * handle, connects, turns on background updates and registers a window message. Only if every step
 * works does it record success in isConnected. The internal readers then ask the driver for tip
 * position, tip direction and button state. On a failed read they return a zero vector or false
 * instead of throwing.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;

namespace Rotplucs
{
 public class _MicroScribe 
{ 
#region Constants for messages received from the arm 
/// <summary>
/// The constructor passes this string to RegisterWindowMessage, and the returned id is kept in
/// armMsgVal.
/// </summary>
const string ARM_MESSAGE = "MscribeUpdate"; 
#endregion 
#region Constants for return values of various functions 
/// <summary>
/// Every driver call below is checked only against ARM_SUCCESS, so all the negative codes are
/// handled alike as a plain failure.
/// </summary>
const int ARM_SUCCESS = 0; 
const int ARM_ALREADY_USED = -1; 
const int ARM_NOT_ACCESSED = -2; 
const int ARM_CANT_CONNECT = -3; 
const int ARM_INVALID_PARENT = -4; 
const int ARM_NOT_CONNECTED = -5; 
const int ARM_BAD_PORTBAUD = -6; 
#endregion 
#region Constants used to set parameters 
const int ARM_3DOF = 1; 
const int ARM_6DOF = 2; 
const int ARM_3JOINT = 4; 
const int ARM_6JOINT = 8; 
const int ARM_FULL = 16; 
const int ARM_INCHES = 1; 
const int ARM_MM = 2; 
const int ARM_DEGREES = 1; 
const int ARM_RADIANS = 2; 
const int PARAM_BLOCK_SIZE = 40; 
const int EXT_PARAM_BLOCK_SIZE = 10; 
#endregion 
#region Import Declarations 
[DllImport("User32.dll")] 
static extern uint RegisterWindowMessage(String msg_type); 
[DllImport("armdll32.dll")] 
static extern int ArmStart(IntPtr parent); 
[DllImport("armdll32.dll")] 
static extern void ArmEnd(); 
[DllImport("armdll32.dll")] 
static extern int ArmConnect(int port, int baud); 
[DllImport("armdll32.dll")] 
static extern void ArmDisconnect(); 
[DllImport("armdll32.dll")] 
static extern int ArmReconnect(); 
[DllImport("armdll32.dll")] 
static extern int ArmSetBckgUpdate(int type); 
[DllImport("armdll32.dll")] 
static extern int ArmSetUpdate(int type); 
[DllImport("armdll32.dll")] 
static extern uint ArmGetArmRec(); 
[DllImport("armdll32.dll")] 
static extern void ArmSetLengthUnits(int type);
[DllImport("armdll32.dll")] 
static extern void ArmSetAngleUnits(int type);
[DllImport("armdll32.dll")] 
static extern int ArmGetTipPosition(ref Vector3 tipPosition);
[DllImport("armdll32.dll")] 
static extern int ArmGetTipOrientation(ref Vector3 tipOri);
[DllImport("armdll32.dll")] 
static extern int ArmGetTipOrientationUnitVector(ref Vector3 tipOri);
[DllImport("armdll32.dll")] 
static extern int ArmGetButtonsState(ref uint buts);
#endregion 
#region Public Methods and Members 
public bool isConnected = false;

public _MicroScribe(IntPtr windowHandle){

        // ArmStart has to succeed before ArmConnect is tried; if it fails, no connection is
        // attempted and isConnected stays false.
        if (ArmStart(windowHandle)!=ARM_SUCCESS)
        {
            this.isConnected = false;
        }
        else
        {
            // The flag is set only after this call succeeds. A failed connect also skips the
            // message registration, so armMsgVal keeps its default of 0.
            if (ArmConnect(0, 0) == ARM_SUCCESS)
            {
                isConnected = true;
                // Background updates are requested for 6DOF, position and orientation, which the
                // reads below ask the driver for.
                ArmSetBckgUpdate(ARM_6DOF);
                armMsgVal = RegisterWindowMessage(ARM_MESSAGE);
            }
            else
                this.isConnected = false;       
   
        }
    
}
#endregion

    public class length_3D
    {
        float x, y, z;

        public length_3D(float X, float Y, float Z)
        {
            x = X;
            y = Y;
            z = Z;
        }
    }

    public class angle_3D
    {
        float x, y, z;

        public angle_3D(float X, float Y, float Z)
        {
            x = X;
            y = Y;
            z = Z;
        }
    }

    internal Vector3 GetTipPosition()
    {
        Vector3 pos = new Vector3();

        // The ref Vector3 is marshalled as three consecutive floats that the driver fills in as X,
        // Y, Z.
        int result = ArmGetTipPosition(ref pos);

        if (result == ARM_SUCCESS)
            return new Vector3(pos.X, pos.Y, pos.Z);
        else
        {
            // A failed read gives the same (0, 0, 0) as a real reading at the origin, so callers
            // cannot tell the two apart from the value alone.
            return new Vector3(0f, 0f, 0f);
        }
    }

    internal Vector3 GetTipOrientation()
    {
        Vector3 orientation = new Vector3();

        // On failure the zero vector comes back, which has no direction.
        int result = ArmGetTipOrientationUnitVector(ref orientation);

        if (result == ARM_SUCCESS)
            return new Vector3(orientation.X, orientation.Y, orientation.Z);
        else
        {
            return new Vector3(0f, 0f, 0f);
        }
    }

    /// <summary>
    /// The field is static, so every instance that connects overwrites it. Win32 hands out the same
    /// id for the same message string within a session.
    /// </summary>
    private static uint armMsgVal;
    private IntPtr intPtr;

    internal bool IsButtonLeft()
    {
        uint buttons = 0;

        // Bit value 2 marks the left button here, and bit value 1 marks the right button below.
        // Each method queries the driver on its own, so checking both buttons means two separate
        // reads.
        int result = ArmGetButtonsState(ref buttons);

        if (result == ARM_SUCCESS)
            return ((buttons & 2) != 0);
        else
        {
            return false;
        }
    }

    internal bool IsButtonRight()
    {
        uint buttons = 0;

        int result = ArmGetButtonsState(ref buttons);

        if (result == ARM_SUCCESS)
            return ((buttons & 1) != 0);
        else
        {
            return false;
        }
    }
}
}
