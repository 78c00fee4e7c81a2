/*
 * Runs the app as a single instance: if another process with the same name is running, it restores
 * and raises that window, forwards the first command-line argument, and exits; otherwise it shows
 * a splash form until the main form first appears.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace alviDor
{
    static class Program
    {
        /// <summary>
        /// Win32 show command that activates and displays the window, restoring it if minimized.
        /// </summary>
        const int SW_NORMAL = 1;

        [DllImport("USER32.DLL")]
        static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("USER32.DLL")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (!ShowPrevProcess())
            {
                var splash = new FormSplash();
                splash.Show();
                var form = new FormMain();
                // The splash stays up while FormMain is built and closes on its first display.
                form.Shown += (_, __) =>
                {
                    splash.Close();
                };
                Application.Run(form);
            }
        }

        /// <summary>
        /// すでに起動していた場合、起動していたものを最前面にする
        /// </summary>
        /// <returns>true:2つ目起動したものは終了す</returns>
        public static bool ShowPrevProcess()
        {
            var currentProcess = Process.GetCurrentProcess();
            var localAll = Process.GetProcessesByName(currentProcess.ProcessName);

            int currentId = currentProcess.Id;

            foreach (Process targetProcess in localAll)
            {
                //自分以外のプロセスを最前面に表示
                if (targetProcess.Id != currentId)
                {
                    ShowWindow(targetProcess.MainWindowHandle, SW_NORMAL);
                    SetForegroundWindow(targetProcess.MainWindowHandle);

                    // コマンドライン引数取得
                    string[] cmds = Environment.GetCommandLineArgs();
                    // Element 0 is the program path, so only the first real argument is sent.
                    if (cmds.Count() > 1) 
                    {
                        // コマンドライン引数を送信
                        WindowProcess.SendString(targetProcess.MainWindowHandle, cmds[1]);
                    }

                    // Stops at the first other process, so Main exits without running any form.
                    return true;
                }
            }
            return false;
        }
    }
}
