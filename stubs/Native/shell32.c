/* Plain stand-in for the Windows library shell32.dll: the folder browser is always cancelled (no ID list),
 * so no path comes from one. Only the entry points src/DialogShow.cs declares. BOOL is an int. */
#include <stddef.h>

void *SHBrowseForFolder(void *bi) { return NULL; }
int SHGetPathFromIDList(const void *pidl, char *path) { return 0; }
