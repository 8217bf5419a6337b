/*
 * Exposes only the Items collection of an Outlook folder through IDispatch, as an embedded interop
 * type matched by GUID.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System;
    using System.Runtime.InteropServices;

    [ComImport, Guid("00063006-0000-0000-C000-000000000046"), TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface MAPIFolder
    {
        Items Items { [DispId(0x3100)]
[return: MarshalAs(UnmanagedType.Interface)]
get; }
    }
}
