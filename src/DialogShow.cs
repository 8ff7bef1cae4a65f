/*
 * Declares Win32 entry points for the native open and save file dialogs and the folder browser,
 * plus a sequentially laid-out class matching the BROWSEINFO structure SHBrowseForFolder expects.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Field order must match the native structure because layout is sequential; reordering fields
/// breaks marshalling.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
public class OpenDialogDir
{
    public IntPtr hwndOwner = IntPtr.Zero;
    public IntPtr pidlRoot = IntPtr.Zero;
    public string pszDisplayName;
    public string lpszTitle;
    public uint ulFlags = 0;  
    public IntPtr lpfn = IntPtr.Zero;
    public IntPtr lParam = IntPtr.Zero;
    public int iImage = 0;
}


public class DialogShow
{
    [DllImport("Comdlg32.dll", SetLastError = true, ThrowOnUnmappableChar = true, CharSet = CharSet.Auto)]
    public static extern bool GetOpenFileName([In, Out] FileOpenDialog dialog);

    [DllImport("Comdlg32.dll", SetLastError = true, ThrowOnUnmappableChar = true, CharSet = CharSet.Auto)]
    public static extern bool GetSaveFileName([In, Out] FileOpenDialog dialog);

    [DllImport("user32.dll")]
    public static extern IntPtr GetForegroundWindow();

    /// <summary>
    /// Returns the ID list of the chosen folder, or IntPtr.Zero when cancelled; SHGetPathFromIDList
    /// turns that list into a path.
    /// </summary>
    [DllImport("shell32.dll", SetLastError = true, ThrowOnUnmappableChar = true, CharSet = CharSet.Auto)]
    public static extern IntPtr SHBrowseForFolder([In, Out] OpenDialogDir ofn);

    /// <summary>
    /// The caller allocates the char buffer, which must hold at least MAX_PATH (260) characters.
    /// </summary>
    [DllImport("shell32.dll", SetLastError = true, ThrowOnUnmappableChar = true, CharSet = CharSet.Auto)]
    public static extern bool SHGetPathFromIDList([In] IntPtr pidl, [In, Out] char[] fileName);

  
}
