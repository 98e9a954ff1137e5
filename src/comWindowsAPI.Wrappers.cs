/*
 * Adds instance methods that forward to the static Win32 imports declared in the other part of
 * comWindowsAPI. These methods read and write INI values, bring a window to the foreground and
 * center a window on the desktop.
 */
using System;
using System.Windows.Forms;

namespace FMClient
{
    /// <summary>
    /// comWindowsAPI
    /// </summary>
    public partial class comWindowsAPI
    {

        /// <summary>
        /// These three form controls are declared on the class, but nothing here creates or assigns
        /// them.
        /// </summary>
        private Button button2;
        private PictureBox pictureBox1;
        private Button button3;
    }

    /// <summary>
    /// comWindowsAPI
    /// </summary>
    public partial class comWindowsAPI
    {
        /// <summary>
        /// fn_GetPrivateProfileString
        /// </summary>
        public uint fn_GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, System.Text.StringBuilder lpReturnedString, uint nSize, string lpFileName)
        {
            // The result is the number of characters copied into lpReturnedString, so nSize should
            // not exceed that builder's capacity.
            return GetPrivateProfileString(lpAppName, lpKeyName, lpDefault, lpReturnedString, nSize, lpFileName);
 
        }

        /// <summary>
        /// fn_SetPrivateProfileString
        /// </summary>
        public uint fn_SetPrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName)
        {
            // A result of zero means the write failed.
            return WritePrivateProfileString(lpAppName, lpKeyName, lpString, lpFileName);

        }

        /// <summary>
        /// 使某一窗体为前景并激活
        /// </summary>
        public bool sb_SetForegroundWindow(IntPtr hwnd)
        {
            // Returns true only if Windows actually brought the window to the foreground.
            return SetForegroundWindow(hwnd); 
        }


        /// <summary>
        ///comWindowsAPI.sb_CenterWindow(IntPtr hWnd) 使窗口居中
        /// </summary>
        /// <param name="hWnd">this.Handle</param>
        public void sb_CenterWindow(IntPtr hWnd)
        {
            //定义一下以下使用的变量  	
            RECT windowRect;

            //取窗口桌面的句柄  
            IntPtr desktopWnd = GetDesktopWindow();

            //取窗口的长和宽  
            GetWindowRect(hWnd, out windowRect);

            //定义窗口控制桌面的坐标定位  
            RECT desktopRect;

            //取桌面的坐标，返回到结构desktopRect中  
            GetClientRect(desktopWnd, out desktopRect);

            //取窗口在中间时的左上角坐标        
            int left = (desktopRect.left + desktopRect.right) / 2 - (windowRect.right - windowRect.left) / 2;
            // A desktop from 0 to 1920 and a window from 100 to 900 give left = 960 - 400 = 560.
            // Because SWP.NOSIZE is set, SetWindowPos ignores the -1 width and height and keeps
            // the current size.
            int top = (desktopRect.top + desktopRect.bottom) / 2 - (windowRect.bottom - windowRect.top) / 2;

            //改变窗体位置  
            SetWindowPos(hWnd, IntPtr.Zero, left, top, -1, -1, SWP.NOSIZE|SWP.NOACTIVATE|SWP.NOZORDER);
                    //第二个参数必须取IntPtr.Zero或HWND_TOPMOST,不能填入hWnd  
                    // 否则导致窗体的Bounds为空指针的错误（窗体显示异常）  
            ShowWindow(hWnd, (int)SW.SHOW);

        }

    }

}
