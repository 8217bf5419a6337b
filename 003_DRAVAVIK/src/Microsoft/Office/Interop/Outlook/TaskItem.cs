namespace Microsoft.Office.Interop.Outlook
{
    using System;
    using System.Runtime.InteropServices;

    [ComImport, Guid("00063035-0000-0000-C000-000000000046"), TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface TaskItem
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

        DateTime DueDate { [DispId(0x8105)]
get; [param: In] [DispId(0x8105)]
set; }

        DateTime ReminderTime { [DispId(0x8502)]
get; [param: In] [DispId(0x8502)]
set; }

        bool ReminderSet { [DispId(0x8503)]
get; [param: In] [DispId(0x8503)]
set; }

        DateTime StartDate { [DispId(0x8104)]
get; [param: In] [DispId(0x8104)]
set; }

        OlTaskStatus Status { [DispId(0x8101)]
get; [param: In] [DispId(0x8101)]
set; }

        /// <summary>
        /// No DispId: the call is bound by name.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        RecurrencePattern GetRecurrencePattern();
    }
}
