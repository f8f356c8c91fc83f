// Stand-in for Unity Standard Assets' CrossPlatformInput: the virtual axes that the on-screen
// touch stick sets. Without a touch screen, whoever plays the stick calls SetAxis.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
        public static void SetAxis(string name, float value) { axes[name] = value; }
    }
}
