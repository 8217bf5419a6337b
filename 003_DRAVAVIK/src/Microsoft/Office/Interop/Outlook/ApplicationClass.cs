namespace Microsoft.Office.Interop.Outlook
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Outlook.Application's CLSID; creating it starts or joins Outlook.
    /// </summary>
    [ComImport, Guid("0006F03A-0000-0000-C000-000000000046")]
    public class ApplicationClass
    {
    }
}
