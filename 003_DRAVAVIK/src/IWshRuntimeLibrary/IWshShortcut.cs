/*
 * Declares a late-bound COM view of the Windows Script Host shortcut object, exposing only its
 * description, icon, target, window style and working directory, plus Save. Each member is reached
 * through IDispatch by the DispId shown, and strings are marshalled as BSTRs. TypeIdentifier lets
 * it match the embedded interop type by GUID.
 */
namespace IWshRuntimeLibrary
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;

    [ComImport]
    [Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B"), DefaultMember("FullName"), TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWshShortcut
    {
        string Description {[return: MarshalAs(UnmanagedType.BStr)]
[DispId(0x3e9)]
get; [param: In, MarshalAs(UnmanagedType.BStr)]
[DispId(0x3e9)]
set; }

        string IconLocation {[return: MarshalAs(UnmanagedType.BStr)]
[DispId(0x3eb)]
get; [param: In, MarshalAs(UnmanagedType.BStr)]
[DispId(0x3eb)]
set; }

        string TargetPath {[return: MarshalAs(UnmanagedType.BStr)]
[DispId(0x3ed)]
get; [param: In, MarshalAs(UnmanagedType.BStr)]
[DispId(0x3ed)]
set; }

        int WindowStyle {[DispId(0x3ee)]
get; [param: In] [DispId(0x3ee)]
set; }

        string WorkingDirectory {[return: MarshalAs(UnmanagedType.BStr)]
[DispId(0x3ef)]
get; [param: In, MarshalAs(UnmanagedType.BStr)]
[DispId(0x3ef)]
set; }

        /// <summary>
        /// Property changes are written to the shortcut file only when Save is called.
        /// </summary>
        [DispId(0x7d1)]
        void Save();
    }
}
