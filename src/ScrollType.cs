/// <summary>
/// The direction Json_View_Move scrolls its items in.
/// </summary>
public enum ScrollType
{
    Horizontal,
    Vertical
}
