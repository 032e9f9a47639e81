// Stand-in for Gma.System.MouseKeyHook (global keyboard hook library, device input, not served here):
// the hook object and the key events the messenger subscribes to; no system hook is installed.
using System;
using System.Windows.Forms;

namespace Gma.System.MouseKeyHook
{
    public interface IKeyboardMouseEvents : IDisposable
    {
        event KeyEventHandler KeyDown;
        event KeyEventHandler KeyUp;
    }

    public static class Hook
    {
        public static IKeyboardMouseEvents GlobalEvents() { return new KeyboardEvents(); }

        private class KeyboardEvents : IKeyboardMouseEvents
        {
            public event KeyEventHandler KeyDown;
            public event KeyEventHandler KeyUp;

            /// <summary>Drops every subscriber, as the hook is released.</summary>
            public void Dispose() { KeyDown = null; KeyUp = null; }
        }
    }
}
