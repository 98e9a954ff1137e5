/*
 * Declares the Win32 imports, message and key constants, ShowWindow and SetWindowPos flag enums,
 * and the RECT struct used by the other part of comWindowsAPI. Most imports are public statics, so
 * callers can use them directly or through the instance wrappers. RECT is filled by GetWindowRect
 * and GetClientRect and read by sb_CenterWindow.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace FMClient
{
    //The RECT structure defines a rectangle by the coordinates of its upper-left and lower-right corners
    //和Win32中这个结构中的定义一样。该结构是程序员设计用来定义一个矩形的，通常该矩形是显示某个窗口的。也就是
    //说，如果要对某个窗口进行Win32的操作，有时需要获得该窗口的坐标，就要用到该结构了（如 GetWindowRect("窗口
    //句柄"，out "该结构类型的变量"]）。


    public partial class comWindowsAPI
    {
        

        /// <summary>
        /// Virtual KEY
        /// </summary>
        public const int WM_COMMAND = 0X0111;
        /// <summary>
        /// HK_SHIFT and HK_ALT match the Windows virtual-key codes for Shift and Alt, and HK_O is
        /// the character code of capital O, which Windows also uses as the virtual-key code for the
        /// O key.
        /// </summary>
        public const int HKCOMB_SA = 32; // SHIFT+ALT 组合键
        public const int HK_SHIFT = 0x10; //shift
        public const int HK_ALT = 0x12; //Alt
        public const int HK_O = 79; //o

        /// <summary>
        /// GetPrivateProfileString是系统提供的读ini文件的API函数
        /// </summary>
        /// <param name="lpAppName">是ini文件中的节点名称</param>
        /// <param name="lpKeyName">是ini文件中的key，就是你要读的某个项的名</param>
        /// <param name="lpDefault">是读取失败时返回的默认值</param>
        /// <param name="lpReturnedString">取到数值存放的地方值</param>
        /// <param name="nSize">是读取的长度</param>
        /// <param name="lpFileName">是ini文件的完全路径</param>
        [System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileString")]
        public static extern UInt32 GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, System.Text.StringBuilder lpReturnedString, UInt32 nSize, string lpFileName);


        /// <summary>
        /// The ANSI entry point fills a byte array instead of a StringBuilder, so the caller must
        /// decode the bytes with the system code page and find the terminating zero.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringA")]
        public static extern UInt32 GetPrivateProfileStringByByteArray(string lpAppName, string lpKeyName, string lpDefault, byte[] lpReturnedString, UInt32 nSize, string lpFileName);

        /// <summary>
        /// Windows returns nDefault when the key is missing.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileInt")]
        public static extern UInt32 GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName);


        /// <summary>
        /// WritePrivateProfileString是系统提供的写ini文件的API函数
        /// </summary>
        /// <param name="lpAppName">是ini文件中的节点名称</param>
        /// <param name="lpKeyName">是ini文件中的key，就是你要修改的某个项的名</param>
        /// <param name="lpString">是你要修改的内容</param>
        /// <param name="lpFileName">是ini文件的完全路径</param>
        [System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileString")]
        public static extern UInt32 WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);
        
        /// <summary>
        /// 使某一窗体为前景并激活
        /// </summary>
        /// <param name="hwnd">欲进行操作的窗体，传入的参数为要操作窗体的句柄hwnd</param>
        [System.Runtime.InteropServices.DllImport("user32")]
        public static extern bool SetForegroundWindow(IntPtr hwnd);



        /// <summary>
        /// Typing the flags as SWP lets callers OR them together, as sb_CenterWindow does, and the
        /// int base type matches the native UINT size.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern UInt32 SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int width, int height, SWP flags);


        /// <summary>
        /// These are the nCmdShow values for ShowWindow, which takes an int, so they must be cast.
        /// Several names share a value, for example NORMAL and SHOWNORMAL or MAX and FORCEMINIMIZE.
        /// </summary>
        public enum SW:int
        {
          HIDE            =0,
            SHOWNORMAL      =1,
            NORMAL          =1,
            SHOWMINIMIZED   =2,
            SHOWMAXIMIZED   =3,
            MAXIMIZE        =3,
            SHOWNOACTIVATE  =4,
            SHOW            =5,
            MINIMIZE        =6,
            SHOWMINNOACTIVE =7,
            SHOWNA          =8,
            RESTORE         =9,
            SHOWDEFAULT     =10,
            FORCEMINIMIZE   =11,
            MAX             =11

        }
            /// <summary>
            /// Each value is a single bit, so any set of them can be combined with the | operator.
            /// </summary>
            public enum SWP:int
        {
            NOSIZE          =0x0001,
            NOMOVE          =0x0002,
            NOZORDER        =0x0004,
            NOREDRAW        =0x0008,
            NOACTIVATE      =0x0010,
            FRAMECHANGED    =0x0020,  /* The frame changed: send WM_NCCALCSIZE */
            SHOWWINDOW      =0x0040,
            HIDEWINDOW      =0x0080,
            NOCOPYBITS      =0x0100,
            NOOWNERZORDER   =0x0200,  /* Don't do owner Z ordering */
            NOSENDCHANGING  =0x0400  /* Don't send WM_WINDOWPOSCHANGING */
        }


        //为了将一个窗口放到屏幕中间，必须要知道该窗口的长宽和坐标，这些都是可以通过一些API来实现的，下面是实现过程：
        //第一步： 先取得窗口的长宽和坐标
        [DllImport("User32.Dll")]
        public static extern int GetWindowRect(IntPtr hWnd, out RECT rect);

        //第二步： 取得该句柄的长宽和坐标(结构RECT)
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct RECT
        {
            /// <summary>
            /// Sequential layout keeps left, top, right, bottom in the Win32 order. Right and
            /// bottom lie just past the rectangle, so width is right minus left.
            /// </summary>
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        //第三步：再使用两个API获得桌面的句柄和区域
        [DllImport("user32.dll")]
        public static extern IntPtr GetDesktopWindow();

        /// <summary>
        /// Client coordinates always start at 0,0, so for the desktop window right and bottom give
        /// its width and height.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool GetClientRect(IntPtr hWnd, out RECT lpRect);

        /// <summary>
        /// Returns nonzero if the window was visible before the call.
        /// </summary>
        [DllImport("User32.Dll")]
        public static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Being private, SendMessage can be called only from code inside comWindowsAPI.
        /// </summary>
        [DllImport("USER32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);
    }
}
