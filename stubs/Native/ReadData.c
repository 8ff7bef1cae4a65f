/* Plain stand-in for the native ReadData library (the recording reader of the device tools): keeps the
 * status and the log path it is given and reports no data. Only the entry points src/ReadDataDll.cs
 * declares; `float[] ReadData(...)` is left out (an array can't be marshalled as a return value, and
 * nothing calls it). */
#include <stdlib.h>
#include <string.h>

static int status;
static char *logPath;

int initReadData(int value) { status = value; return 0; }
int Close(void) { status = 0; return 0; }
int test(void) { return 0; }
int ChangeStatus(int value) { status = value; return 0; }

int ReadLog(const char *path, int len)
{
    int n = path == NULL || len < 0 ? 0 : (int)strnlen(path, (size_t)len);
    logPath = realloc(logPath, (size_t)n + 1);
    memcpy(logPath, path, (size_t)n);
    logPath[n] = 0;
    return 0;
}

/* No recording is read here: no frames of any type, no camera image. */
int GetCount(int type, int id) { return 0; }
int GetCamImgSize(int camID, int *size) { return 0; }
