/* Stand-in for the FileMedia virtual-drive driver (FileMedia.dll), which Mono loads as libFileMedia.so.
   A mounted drive is a symbolic link named after its letter (such as "X:") that points at the media
   file, in the folder named by FILEMEDIA_DRIVES (default /tmp/FileMediaDrives). */
#include <stdio.h>
#include <stdlib.h>
#include <sys/stat.h>
#include <unistd.h>

static void drive_link(const char *drive, char *link, size_t size)
{
	const char *dir = getenv("FILEMEDIA_DRIVES");

	if (!dir)
		dir = "/tmp/FileMediaDrives";
	mkdir(dir, 0777);
	snprintf(link, size, "%s/%s", dir, drive);
}

/* 0 when mounted; nonzero when the file can't be read or the letter is already mounted. */
int fn_MountFile(int devNo, const char *drive, const char *path)
{
	char link[4096];

	drive_link(drive, link, sizeof link);
	return access(path, R_OK) != 0 || symlink(path, link) != 0;
}

/* 0 when unmounted; nonzero when the letter isn't mounted. */
int fn_UmountFile(const char *drive)
{
	char link[4096];

	drive_link(drive, link, sizeof link);
	return unlink(link) != 0;
}
