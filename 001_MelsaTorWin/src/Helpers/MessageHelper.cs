/*
 * Passes strings between instances of the application through the Windows WM_COPYDATA message. The
 * sender copies the string into unmanaged memory as UTF-16, wraps it in a COPYDATASTRUCT and sends
 * it to each target's main window, and the receiver reads it back from the message's LParam. The
 * byte count doubles the character count when sending and is halved when reading, so both sides
 * must use this pair.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MelsaTor.Win.Helpers
{
    public class MessageHelper
    {
        [DllImport("user32", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr Hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        public const int WM_COPYDATA = 0x4A;

        public const int WM_COPYDATA_HIDDEN = 0xC15A;

        /// <summary>
        /// Copies a struct into a newly allocated unmanaged block; the caller must free it with
        /// FreeHGlobal.
        /// </summary>
        public static IntPtr IntPtrAlloc<T>(T param)
        {
            IntPtr retval = Marshal.AllocHGlobal(Marshal.SizeOf(param));
            
            Marshal.StructureToPtr(param, retval, false);
            return retval;
        }

        public static void SendDataMessage(Process targetProcess, string msg)
        {
            IntPtr sendMessageBufferPointer = Marshal.StringToHGlobalUni(msg);
            COPYDATASTRUCT copyDataStruct = new COPYDATASTRUCT()
            {
                dwData = IntPtr.Zero,
                lpData = sendMessageBufferPointer,
                cbData = msg.Length * 2
            };
            IntPtr ptrCopyDataStruct = IntPtrAlloc(copyDataStruct);

            // Refresh reloads the process data so MainWindowHandle is current.
            targetProcess.Refresh();
            SendMessage(targetProcess.MainWindowHandle, WM_COPYDATA, IntPtr.Zero, ptrCopyDataStruct);
            // SendMessage returns only after the target has handled the message, so both blocks
            // can be freed right after.
            Marshal.FreeHGlobal(ptrCopyDataStruct);
            Marshal.FreeHGlobal(sendMessageBufferPointer);
        }

        public static void SendDataMessageToOtherRunningProcesses(string message)
        {
            var targetProcesses = ProcessHelper.GetOtherRunningProcesses().ToList();
            
            targetProcesses.ForEach(p => SendDataMessage(p, message));
        }

        public static string ReadMessage(Message m)
        {
            COPYDATASTRUCT cds = (COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, typeof(COPYDATASTRUCT));
            // "hi" arrives with cbData 4 and is read back as 2 characters.
            return Marshal.PtrToStringUni(cds.lpData, cds.cbData / 2);
        }
    }
}
