/*
 * Lists Outlook's recurrence kinds with their fixed integer codes; no member has the value 4, so
 * only these six values are named.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlRecurrenceType")]
    public enum OlRecurrenceType
    {
        olRecursDaily = 0,
        olRecursMonthly = 2,
        olRecursMonthNth = 3,
        olRecursWeekly = 1,
        olRecursYearly = 5,
        olRecursYearNth = 6
    }
}
