// Stand-in for the Unity engine: the input system, reading the one gamepad that the host sets.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button
    }

    /// <summary>A disabled action reads nothing; triggered is true only in the frame after its
    /// control was pressed while the action was enabled.</summary>
    public class InputAction
    {
        readonly string path;
        bool enabled;
        int enabledFrame;

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null) => path = binding;

        public void Enable()
        {
            if (!enabled)
            {
                enabled = true;
                enabledFrame = Time.frameCount;
            }
        }

        public void Disable() => enabled = false;

        public TValue ReadValue<TValue>() where TValue : struct =>
            enabled && Gamepad.values.TryGetValue(path, out object value) ? (TValue)value : default;

        public bool IsPressed() => enabled && Gamepad.values.TryGetValue(path, out object value) && (bool)value;

        public bool triggered => enabled && enabledFrame < Time.frameCount
            && Gamepad.pressFrames.TryGetValue(path, out int frame) && frame == Time.frameCount;
    }

    static class Gamepad
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal static readonly Dictionary<string, int> pressFrames = new Dictionary<string, int>();
    }
}
