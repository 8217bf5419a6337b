/*
 * Mirrors Outlook's task states, numbered from 0 for not started to 4 for deferred, and matched to
 * Outlook's type by the scope and name given.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlTaskStatus")]
    public enum OlTaskStatus
    {
        olTaskComplete = 2,
        olTaskDeferred = 4,
        olTaskInProgress = 1,
        olTaskNotStarted = 0,
        olTaskWaiting = 3
    }
}
