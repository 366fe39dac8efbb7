// Stand-in for the store on-screen joystick asset (CnControls): the joystick, on the host's side,
// reports its axes with SetAxis, and the game reads them with GetAxis. See README.md.
using System.Collections.Generic;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>The value the joystick last reported for the axis, 0 when none.</summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    }
}
