namespace Microsoft.Office.Interop.Outlook
{
    using System;
    using System.Runtime.InteropServices;

    [ComImport, Guid("00063033-0000-0000-C000-000000000046"), TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface AppointmentItem
    {
        string Body {[return: MarshalAs(UnmanagedType.BStr)]
[DispId(0x9100)]
get; [param: In, MarshalAs(UnmanagedType.BStr)]
[DispId(0x9100)]
set; }

        OlImportance Importance { [DispId(0x17)]
get; [param: In] [DispId(0x17)]
set; }

        string Subject {[return: MarshalAs(UnmanagedType.BStr)]
[DispId(0x37)]
get; [param: In, MarshalAs(UnmanagedType.BStr)]
[DispId(0x37)]
set; }

        [DispId(0xf04a)]
        void Delete();

        [DispId(0xf048)]
        void Save();

        bool AllDayEvent { [DispId(0x8215)]
get; [param: In] [DispId(0x8215)]
set; }

        OlBusyStatus BusyStatus { [DispId(0x8205)]
get; [param: In] [DispId(0x8205)]
set; }

        DateTime End { [DispId(0x820e)]
get; [param: In] [DispId(0x820e)]
set; }

        string Location {[return: MarshalAs(UnmanagedType.BStr)]
[DispId(0x8208)]
get; [param: In, MarshalAs(UnmanagedType.BStr)]
[DispId(0x8208)]
set; }

        int ReminderMinutesBeforeStart { [DispId(0x8501)]
get; [param: In] [DispId(0x8501)]
set; }

        DateTime Start { [DispId(0x820d)]
get; [param: In] [DispId(0x820d)]
set; }
    }
}
