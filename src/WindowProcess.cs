/*
 * Passes a string to another window through WM_COPYDATA. SendString wraps the string in a
 * COPYDATASTRUCT and sends it synchronously. The target window's message handler then calls
 * ReceiveString on that message to copy the text back out.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace alviDor
{
    class WindowProcess
    {
        public const int WM_COPYDATA = 74;//74 //C#中直接写这个值为 74

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref COPYDATASTRUCT lParam);

        public struct COPYDATASTRUCT
        {
            public IntPtr dwData; // 要发送个对方的一个DWORD值
            public int cbData; // 字符串的长度
            [MarshalAs(UnmanagedType.LPWStr)] public string lpData; // 字符串
        }

        /// <summary>
        /// 发送方的发送
        /// </summary>
        /// <param name="targetWindowHandle"></param>
        /// <param name="str"></param>
        public static void SendString(IntPtr targetWindowHandle, string str)
        {
            COPYDATASTRUCT copyData;
            copyData = new COPYDATASTRUCT();
            copyData.dwData = IntPtr.Zero;
            copyData.lpData = str;//可以通过cbData属性本身来限制发送长度
            // This is the length in bytes of the UTF-16 text without its terminator, so "abc"
            // gives 6.
            copyData.cbData = str.Length * 2; //Unicode为两个字节//另一种方法是先转换成bytes数组再算它的长度
            // The handle is passed as wParam to identify the sender, and it is IntPtr.Zero if this
            // process has no main window.
            IntPtr fromHandle = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle; //发送方主窗口句柄
            SendMessage(targetWindowHandle, WM_COPYDATA, fromHandle, ref copyData);
        }

        /// <summary> 
        /// 接收方的接收 
        /// </summary> 
        public static string ReceiveString(Message m)
        {
            string str = null;
            try
            {
                COPYDATASTRUCT rcvCopyData = (COPYDATASTRUCT)m.GetLParam(typeof(COPYDATASTRUCT));
                str = rcvCopyData.lpData; //string时直接赋值
                // Dividing cbData by 2 turns bytes back into characters. If that count exceeds the
                // marshalled string, or lpData is null, the catch returns null.
                str = str.Substring(0, rcvCopyData.cbData / 2);//根据长度对string切出有效长度
            }
            catch
            {
                str = null;
            }
            return str;
        }
    }
}
