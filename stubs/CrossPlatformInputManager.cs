// Stand-in for the standard assets' cross-platform input: the presses that on-screen buttons or keys make.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, int> pressedForFrame = new Dictionary<string, int>();

        /// <summary>Presses the button; GetButtonDown is true in the one frame after.</summary>
        public static void SetButtonDown(string name) => pressedForFrame[name] = Time.frameCount + 1;

        public static bool GetButtonDown(string name) => pressedForFrame.TryGetValue(name, out int frame) && frame == Time.frameCount;
    }
}
