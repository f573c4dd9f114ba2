/* Stand-in for the digitizer arm driver armdll32: only the functions that Rotplucs calls.
 * No arm is attached to this machine: the driver starts, but connecting fails and every
 * reading reports the arm not connected. */

#define ARM_SUCCESS 0
#define ARM_CANT_CONNECT -3
#define ARM_NOT_CONNECTED -5

int ArmStart(void *parent) { return ARM_SUCCESS; }
int ArmConnect(int port, int baud) { return ARM_CANT_CONNECT; }
int ArmSetBckgUpdate(int type) { return ARM_NOT_CONNECTED; }
int ArmGetTipPosition(float *tipPosition) { return ARM_NOT_CONNECTED; }
int ArmGetTipOrientationUnitVector(float *tipOri) { return ARM_NOT_CONNECTED; }
int ArmGetButtonsState(unsigned int *buttons) { return ARM_NOT_CONNECTED; }
