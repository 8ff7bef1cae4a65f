/* Plain stand-in for the Windows library comdlg32.dll (the common file dialogs). The open dialog answers
 * with the path the player is given in the environment variable RADARVIEWER_OPEN_FILE; empty or unset is
 * the user cancelling. The save dialog is always cancelled. Only the entry points src/DialogShow.cs declares.
 * FileOpenDialog (src/FileOpenDialog.cs) is marshalled with CharSet.Auto, which under Mono on Linux is
 * UTF-8: its strings arrive as char*, so this is OPENFILENAMEA with the natural C layout. BOOL is an int. */
#include <stdlib.h>
#include <string.h>
#include <stddef.h>

typedef struct
{
    int lStructSize;
    void *hwndOwner;
    void *hInstance;
    const char *lpstrFilter;
    char *lpstrCustomFilter;
    int nMaxCustFilter;
    int nFilterIndex;
    char *lpstrFile;
    int nMaxFile;
    char *lpstrFileTitle;
    int nMaxFileTitle;
    const char *lpstrInitialDir;
    const char *lpstrTitle;
    int Flags;
    short nFileOffset;
    short nFileExtension;
    const char *lpstrDefExt;
    void *lCustData;
    void *lpfnHook;
    const char *lpTemplateName;
    void *pvReserved;
    int dwReserved;
    int FlagsEx;
} OPENFILENAMEA;

/* As in Windows, a structure of another size is refused (the older size without the last three fields is
 * allowed). The chosen path goes into lpstrFile, a buffer of nMaxFile chars, ending with a NUL. */
int GetOpenFileName(OPENFILENAMEA *ofn)
{
    const char *path = getenv("RADARVIEWER_OPEN_FILE");
    if (ofn == NULL || (ofn->lStructSize != (int)sizeof(OPENFILENAMEA) && ofn->lStructSize != (int)offsetof(OPENFILENAMEA, pvReserved)))
    {
        return 0;
    }
    if (path == NULL || path[0] == 0 || ofn->lpstrFile == NULL || strlen(path) >= (size_t)ofn->nMaxFile)
    {
        return 0;
    }
    strcpy(ofn->lpstrFile, path);
    return 1;
}

int GetSaveFileName(OPENFILENAMEA *ofn) { return 0; }
