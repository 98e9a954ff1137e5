/*
 * Entry point choosing between the form and an unattended mount. With no arguments it runs
 * FMClientF1. With /PROC_AUTO as the first argument it reads the saved ID and drive from
 * FMClient.ini in the current directory, decrypts the ID and mounts the file, showing a message
 * only on failure. Any other first argument ends the program without doing anything.
 */
using System;

using System.Windows.Forms;




namespace FMClient
{
	public class main
	{
		[STAThread]
		static void Main(string[] args)
		{
			//暗号キー
			string CryptKey = "CRYPT_KEY_PLACEHOLDER";

			//使用クラス
			FMClient.comCrypt Crypt = new FMClient.comCrypt();
			FMClient.comFileMedia FileMedia = new FMClient.comFileMedia();
			FMClient.comWindowsAPI WinAPI = new FMClient.comWindowsAPI();

			string FilePath;
			int ret;


			Application.EnableVisualStyles();

			if(args.Length != 0)
			{
				if(args[0] == "/PROC_AUTO")
				{
					System.Text.StringBuilder sb = new System.Text.StringBuilder(1024);

					string CurrentPath = System.IO.Directory.GetCurrentDirectory();

					string FileMediaID, DriveName;

					WinAPI.fn_GetPrivateProfileString("SYSTEM", "FileMediaID", "", sb, (uint)sb.Capacity,
						CurrentPath + "\\FMClient.ini");
					FileMediaID = sb.ToString();

					WinAPI.fn_GetPrivateProfileString("SYSTEM", "FileMediaDrive", "", sb, (uint)sb.Capacity,
						CurrentPath + "\\FMClient.ini");
					DriveName = sb.ToString();


					//復合する

					FilePath = Crypt.DecryptString(FileMediaID, CryptKey);

					//FileMediaのドライブを作成する。
					ret = FileMedia.fn_FileMediaMountFile(0, DriveName, FilePath);

					// Same rule as the form's Create: a non-zero return stops here and leaves the
					// INI untouched.
					if (ret != 0)
					{
						MessageBox.Show("ドライブの作成ができません。次の原因が考えられます。\nドライバのインストールがされていない\nすでにドライブが存在する\nネットワークが繋がっていない", "",  MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					WinAPI.fn_SetPrivateProfileString("SYSTEM", "FileMediaID", FileMediaID, CurrentPath + "\\FMClient.ini");
					WinAPI.fn_SetPrivateProfileString("SYSTEM", "FileMediaDrive", DriveName, CurrentPath + "\\FMClient.ini");
				}
			}
			else
			{
				Application.Run(new FMClientF1());
			}
		}
	}
}
