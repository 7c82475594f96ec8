/*
 * Stand-in for the Windows API entry points that ralrarex.exe calls and Mono does not have
 * (kernel32, advapi32, shell32, user32). ralrarex.exe.config maps those DLL names here. Each
 * does the work on this host where it can: free disk space comes from the file system; EFS is
 * not supported here, so EncryptFile/DecryptFile answer failure and the CHK_EFS setting decides;
 * there are no shell icons and no shell to notify.
 */
#include <sys/statvfs.h>
#include <stdint.h>

int GetDiskFreeSpaceEx(const char *dir, uint64_t *avail, uint64_t *total, uint64_t *free)
{
	struct statvfs s;
	if (statvfs(dir && *dir ? dir : ".", &s) != 0)
		return 0;
	*avail = (uint64_t)s.f_bavail * s.f_frsize;
	*total = (uint64_t)s.f_blocks * s.f_frsize;
	*free = (uint64_t)s.f_bfree * s.f_frsize;
	return 1;
}

int EncryptFile(const char *file) { return 0; }
int DecryptFile(const char *file, int reserved) { return 0; }
void SHChangeNotify(long id, unsigned flags, const char *item1, void *item2) { }
void *SHGetFileInfo(const char *path, unsigned attr, void *info, unsigned size, unsigned flags) { return 0; }
int DestroyIcon(void *icon) { return 1; }
