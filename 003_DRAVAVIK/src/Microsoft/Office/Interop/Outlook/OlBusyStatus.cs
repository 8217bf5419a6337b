/*
 * Mirrors Outlook's free/busy values; the integers cross COM unchanged, so each must keep its
 * number.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlBusyStatus")]
    public enum OlBusyStatus
    {
        olBusy = 2,
        olFree = 0,
        olOutOfOffice = 3,
        olTentative = 1
    }
}
