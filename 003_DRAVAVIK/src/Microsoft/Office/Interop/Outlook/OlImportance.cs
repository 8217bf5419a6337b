/*
 * Mirrors Outlook's importance levels, ordered from low at 0 to high at 2; the values travel to
 * Outlook as plain integers.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlImportance")]
    public enum OlImportance
    {
        olImportanceHigh = 2,
        olImportanceLow = 0,
        olImportanceNormal = 1
    }
}
