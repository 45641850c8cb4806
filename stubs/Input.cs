// Stand-in for Unity's Input System: actions and keys read the controls the host holds each frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    internal static class InputState
    {
        internal static HashSet<string> held = new HashSet<string>();
        internal static HashSet<string> pressed = new HashSet<string>();

        internal static void Advance(IEnumerable<string> controls)
        {
            var now = new HashSet<string>(controls);
            pressed = new HashSet<string>(now.Except(held));
            held = now;
        }
    }

    public enum InputActionType { Value, Button, PassThrough }

    public class InputAction : IDisposable
    {
        private readonly List<string> bindings = new List<string>();
        private readonly Dictionary<string, string> compositeParts = new Dictionary<string, string>();
        private bool isEnabled;

        /// <summary>
        /// The name and type are ignored in this stub; in the Input System they name the action and
        /// set how it reports values.
        /// </summary>
        public InputAction(string name = null, InputActionType type = InputActionType.Value)
        {
        }

        public void AddBinding(string path) => bindings.Add(path);
        /// <summary>
        /// The composite name is ignored, so every composite reads as a 2DVector.
        /// </summary>
        public CompositeSyntax AddCompositeBinding(string composite) => new CompositeSyntax(this);
        public void Enable() => isEnabled = true;
        public void Dispose() => isEnabled = false;
        public bool WasPressedThisFrame() => isEnabled && bindings.Any(InputState.pressed.Contains);

        // A 2DVector composite: Up, Down, Left, Right, normalised when both axes are held.
        public TValue ReadValue<TValue>() where TValue : struct
        {
            var value = new Vector2(Axis("Right", "Left"), Axis("Up", "Down"));
            if (!isEnabled)
                value = Vector2.zero;
            return (TValue)(object)(value.x != 0 && value.y != 0 ? value.normalized : value);
        }

        private float Axis(string positive, string negative) => (IsHeld(positive) ? 1f : 0f) - (IsHeld(negative) ? 1f : 0f);
        private bool IsHeld(string part) => compositeParts.TryGetValue(part, out string path) && InputState.held.Contains(path);

        public struct CompositeSyntax
        {
            private readonly InputAction action;

            internal CompositeSyntax(InputAction action) => this.action = action;

            public CompositeSyntax With(string name, string binding)
            {
                action.compositeParts[name] = binding;
                return this;
            }
        }
    }

    public class Keyboard
    {
        public static Keyboard current { get; } = new Keyboard();
        public KeyControl wKey { get; } = new KeyControl("<Keyboard>/w");
        public KeyControl aKey { get; } = new KeyControl("<Keyboard>/a");
        public KeyControl sKey { get; } = new KeyControl("<Keyboard>/s");
        public KeyControl dKey { get; } = new KeyControl("<Keyboard>/d");
    }

    public class KeyControl
    {
        private readonly string path;

        internal KeyControl(string path) => this.path = path;

        public bool isPressed => InputState.held.Contains(path);
    }
}
