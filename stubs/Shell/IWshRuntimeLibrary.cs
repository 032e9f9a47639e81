// Stand-in for the COM reference IWshRuntimeLibrary (Windows Script Host Object Model, wshom.ocx),
// which does not build on Linux. COM interop declarations with the real GUIDs, only the members
// the code calls; calls go through IDispatch by member name to the Windows WScript.Shell object.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{
    [ComImport, Guid("41904400-BE18-11D3-A28B-00104BD35090"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), CoClass(typeof(WshShellClass))]
    public interface WshShell
    {
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object CreateShortcut(string PathLink);
    }

    [ComImport, Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8"), ClassInterface(ClassInterfaceType.None)]
    public class WshShellClass : WshShell
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object CreateShortcut(string PathLink);
    }

    [ComImport, Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWshShortcut
    {
        string Arguments { get; set; }
        string Description { get; set; }
        string IconLocation { get; set; }
        string TargetPath { get; set; }
        string WorkingDirectory { get; set; }
        void Save();
    }
}
