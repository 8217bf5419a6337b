using System.Runtime.InteropServices;

namespace DRAVAVIK
{
    /// <summary>
    /// Win32 POINT, filled in screen pixels by GetCursorPos.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct PointAPI
    {
        public int X;
        public int Y;
    }
}
