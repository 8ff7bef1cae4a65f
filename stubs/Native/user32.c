/* Plain stand-in for the Windows library user32.dll: there are no windows here. Only the entry points
 * the scripts declare (src/serverProcess.cs, src/DialogShow.cs). BOOL is an int. */
#include <stddef.h>

void *FindWindow(const char *lpClassName, const char *lpWindowName) { return NULL; }
int ShowWindow(void *hWnd, int nCmdShow) { return 0; }
void *GetForegroundWindow(void) { return NULL; }
