/*
 * Gives late-bound access to three properties of an Outlook recurrence pattern: its kind, its
 * start date and whether it has no end date. Each is read and written through the DispId shown.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System;
    using System.Runtime.InteropServices;

    [ComImport, Guid("00063044-0000-0000-C000-000000000046"), TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface RecurrencePattern
    {
        bool NoEndDate { [DispId(0x100b)]
get; [param: In] [DispId(0x100b)]
set; }

        DateTime PatternStartDate { [DispId(0x1008)]
get; [param: In] [DispId(0x1008)]
set; }

        OlRecurrenceType RecurrenceType { [DispId(0x1007)]
get; [param: In] [DispId(0x1007)]
set; }
    }
}
