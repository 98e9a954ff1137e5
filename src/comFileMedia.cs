/*
 * Exposes two functions from the native FileMedia.dll: one mounts a file under a drive letter for
 * a device number, and one unmounts by drive letter.
 */
using System;
using System.Runtime.InteropServices;

namespace FMClient
{
    public class comFileMedia
    {
        [DllImport("FileMedia.dll",SetLastError=false)]
        private static extern int fn_MountFile(int DevNo,String DriveLetterName,String FilePathName);

        [DllImport("FileMedia.dll",SetLastError=false)]
        private static extern int fn_UmountFile(String DriveLetterName);


        public comFileMedia()
        { 
        }

        public int fn_FileMediaMountFile(int DevNo,String DriveLetterName,String FilePathName)
        {
            // The native int result is returned as is.
            return fn_MountFile(DevNo, DriveLetterName, FilePathName);
        }

        public int fn_FileMediaUmountFile(String DriveLetterName)
        {
            return fn_UmountFile(DriveLetterName);
        }

    }
}
