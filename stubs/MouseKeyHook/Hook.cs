// Stand-in for Gma.System.MouseKeyHook (global keyboard hook library, not served here), with only the members the
// messenger calls: GlobalEvents installs a system-wide low-level keyboard hook (user32 WH_KEYBOARD_LL, Windows only)
// and raises KeyDown/KeyUp with the key's virtual-key code. The installing thread needs a message loop.
using System;
using System.Runtime.InteropServices;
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
            const int WH_KEYBOARD_LL = 13, WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_SYSKEYDOWN = 0x104, WM_SYSKEYUP = 0x105;
            delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);
            [DllImport("user32.dll")] static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);
            [DllImport("user32.dll")] static extern bool UnhookWindowsHookEx(IntPtr hhk);
            [DllImport("user32.dll")] static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);
            [DllImport("kernel32.dll")] static extern IntPtr GetModuleHandle(string lpModuleName);

            readonly HookProc callback; // held for the hook's life, so the collector keeps the delegate
            IntPtr handle;

            public event KeyEventHandler KeyDown;
            public event KeyEventHandler KeyUp;

            public KeyboardEvents()
            {
                callback = OnKey;
                handle = SetWindowsHookEx(WH_KEYBOARD_LL, callback, GetModuleHandle(null), 0);
            }

            /// <summary>lParam points at a KBDLLHOOKSTRUCT, whose first field is the virtual-key code.</summary>
            IntPtr OnKey(int nCode, IntPtr wParam, IntPtr lParam)
            {
                if (nCode >= 0)
                {
                    int message = wParam.ToInt32();
                    KeyEventHandler handler = message == WM_KEYDOWN || message == WM_SYSKEYDOWN ? KeyDown
                        : message == WM_KEYUP || message == WM_SYSKEYUP ? KeyUp : null;
                    if (handler != null) handler(this, new KeyEventArgs((Keys)Marshal.ReadInt32(lParam)));
                }
                return CallNextHookEx(handle, nCode, wParam, lParam);
            }

            /// <summary>Removes the hook and drops every subscriber; a second call does nothing.</summary>
            public void Dispose()
            {
                if (handle != IntPtr.Zero) UnhookWindowsHookEx(handle);
                handle = IntPtr.Zero;
                KeyDown = null; KeyUp = null;
            }
        }
    }
}
