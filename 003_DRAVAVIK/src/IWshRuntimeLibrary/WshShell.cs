namespace IWshRuntimeLibrary
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// IWshShell3, created through WshShellClass; only CreateShortcut is declared.
    /// </summary>
    [ComImport, Guid("41904400-BE18-11D3-A28B-00104BD35090"), CoClass(typeof(WshShellClass)), TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface WshShell
    {
        /// <summary>
        /// Returns an IWshShortcut for a .lnk path; nothing is written until its Save.
        /// </summary>
        [DispId(0x3ea)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object CreateShortcut([In, MarshalAs(UnmanagedType.BStr)] string PathLink);
    }
}
