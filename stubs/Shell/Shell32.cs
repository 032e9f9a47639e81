// Stand-in for the COM reference Shell32 (Microsoft Shell Controls And Automation, shell32.dll),
// which does not build on Linux. COM interop declarations with the real GUIDs, only the members
// the code calls; calls go through IDispatch by member name to the Windows Shell.Application object.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Shell32
{
    [ComImport, Guid("D8F015C0-C278-11CE-A49E-444553540000"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), CoClass(typeof(ShellClass))]
    public interface Shell
    {
        Folder NameSpace(object vDir);
    }

    [ComImport, Guid("13709620-C279-11CE-A49E-444553540000"), ClassInterface(ClassInterfaceType.None)]
    public class ShellClass : Shell
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern Folder NameSpace(object vDir);
    }

    [ComImport, Guid("BBCBDE60-C3FF-11CE-8350-444553540000"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Folder
    {
        FolderItem ParseName(string bName);
    }

    [ComImport, Guid("FAC32C80-CBE4-11CE-8350-444553540000"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface FolderItem
    {
        object GetLink { [return: MarshalAs(UnmanagedType.IDispatch)] get; }
    }

    // ShellLinkObject's dispatch interface (IShellLinkDual).
    [ComImport, Guid("88A05C00-F000-11CE-8350-444553540000"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ShellLinkObject
    {
        string Path { get; }
    }
}
