namespace Microsoft.Office.Interop.Outlook
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Only the members OutlookSync uses. Calls go through IDispatch, so no vtable slots are kept.
    /// </summary>
    [ComImport, Guid("00063021-0000-0000-C000-000000000046"), TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ContactItem
    {
        [DispId(0xf04a)]
        void Delete();

        [DispId(0xf048)]
        void Save();

        string BusinessTelephoneNumber {[return: MarshalAs(UnmanagedType.BStr)]
[DispId(0x3a08)]
get; [param: In, MarshalAs(UnmanagedType.BStr)]
[DispId(0x3a08)]
set; }

        string CustomerID {[return: MarshalAs(UnmanagedType.BStr)]
[DispId(0x3a4a)]
get; [param: In, MarshalAs(UnmanagedType.BStr)]
[DispId(0x3a4a)]
set; }

        string Email1Address {[return: MarshalAs(UnmanagedType.BStr)]
[DispId(0x8083)]
get; [param: In, MarshalAs(UnmanagedType.BStr)]
[DispId(0x8083)]
set; }

        string Email1DisplayName {[return: MarshalAs(UnmanagedType.BStr)]
[DispId(0x8080)]
get; [param: In, MarshalAs(UnmanagedType.BStr)]
[DispId(0x8080)]
set; }

        string FirstName {[return: MarshalAs(UnmanagedType.BStr)]
[DispId(0x3a06)]
get; [param: In, MarshalAs(UnmanagedType.BStr)]
[DispId(0x3a06)]
set; }

        string LastName {[return: MarshalAs(UnmanagedType.BStr)]
[DispId(0x3a11)]
get; [param: In, MarshalAs(UnmanagedType.BStr)]
[DispId(0x3a11)]
set; }

        string MailingAddressCity {[return: MarshalAs(UnmanagedType.BStr)]
[DispId(0x3a27)]
get; [param: In, MarshalAs(UnmanagedType.BStr)]
[DispId(0x3a27)]
set; }

        string MailingAddressState {[return: MarshalAs(UnmanagedType.BStr)]
[DispId(0x3a28)]
get; [param: In, MarshalAs(UnmanagedType.BStr)]
[DispId(0x3a28)]
set; }

        string MailingAddressStreet {[return: MarshalAs(UnmanagedType.BStr)]
[DispId(0x3a29)]
get; [param: In, MarshalAs(UnmanagedType.BStr)]
[DispId(0x3a29)]
set; }

        string PrimaryTelephoneNumber {[return: MarshalAs(UnmanagedType.BStr)]
[DispId(0x3a1a)]
get; [param: In, MarshalAs(UnmanagedType.BStr)]
[DispId(0x3a1a)]
set; }
    }
}
