using System;
using System.Runtime.InteropServices;

/// <summary>
/// The Win32 OPENFILENAME structure that DialogShow.GetOpenFileName and GetSaveFileName fill in.
/// Field order must match the native structure because layout is sequential.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
public class FileOpenDialog
{
    public int lStructSize = 0;
    public IntPtr hwndOwner = IntPtr.Zero;
    public IntPtr hInstance = IntPtr.Zero;
    public string lpstrFilter;
    public string lpstrCustomFilter;
    public int nMaxCustFilter = 0;
    public int nFilterIndex = 0;
    public string lpstrFile;
    public int nMaxFile = 0;
    public string lpstrFileTitle;
    public int nMaxFileTitle = 0;
    public string lpstrInitialDir;
    public string lpstrTitle;
    public int Flags = 0;
    public short nFileOffset = 0;
    public short nFileExtension = 0;
    public string lpstrDefExt;
    public IntPtr lCustData = IntPtr.Zero;
    public IntPtr lpfnHook = IntPtr.Zero;
    public string lpTemplateName;
    public IntPtr pvReserved = IntPtr.Zero;
    public int dwReserved = 0;
    public int FlagsEx = 0;
}
