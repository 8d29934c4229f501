/*
 * Declares a sequentially laid out struct of two pointer-sized fields and an int, so it can be
 * passed to native code.
 */
using System.Runtime.InteropServices;

namespace MelsaTor.Win.Helpers
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct COPYDATASTRUCT
    {
        public nint dwData;
        public int cbData;
        public nint lpData;
    }
}
