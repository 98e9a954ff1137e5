using System;
using System.Windows.Forms;

namespace FMClient
{
    /// <summary>
    /// comWindowsAPI
    /// </summary>
    public partial class comWindowsAPI
    {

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
            return GetPrivateProfileString(lpAppName, lpKeyName, lpDefault, lpReturnedString, nSize, lpFileName);
 
        }

        /// <summary>
        /// fn_SetPrivateProfileString
        /// </summary>
        public uint fn_SetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpFileName)
        {
            return WritePrivateProfileString(lpAppName, lpKeyName, lpDefault, lpFileName);

        }

        /// <summary>
        /// 使某一窗体为前景并激活
        /// </summary>
        public bool sb_SetForegroundWindow(IntPtr hwnd)
        {
            return SetForegroundWindow(hwnd); 
        }


        /// <summary>
        ///comWindowsAPI.sb_CenterWindow(IntPtr hWnd) 使窗口居中
        /// </summary>
        /// <param name="hWnd">this.Handle</param>
        public void sb_CenterWindow(IntPtr hWnd)
        {
            //定义一下以下使用的变量  	
            RECT r1;

            //取窗口桌面的句柄  
            IntPtr r2 = GetDesktopWindow();

            //取窗口的长和宽  
            GetWindowRect(hWnd, out r1);

            //定义窗口控制桌面的坐标定位  
            RECT r3;

            //取桌面的坐标，返回到结构r3中  
            GetClientRect(r2, out r3);

            //取窗口在中间时的左上角坐标        
            int r4 = (r3.left + r3.right) / 2 - (r1.right - r1.left) / 2;
            int r5 = (r3.top + r3.bottom) / 2 - (r1.bottom - r1.top) / 2;

            //改变窗体位置  
            SetWindowPos(hWnd, IntPtr.Zero, r4, r5, -1, -1, SWP.NOSIZE|SWP.NOACTIVATE|SWP.NOZORDER);
                    //第二个参数必须取IntPtr.Zero或HWND_TOPMOST,不能填入hWnd  
                    // 否则导致窗体的Bounds为空指针的错误（窗体显示异常）  
            ShowWindow(hWnd, (int)SW.SHOW);

        }

    }

}
