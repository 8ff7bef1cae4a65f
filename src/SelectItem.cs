/// <summary>
/// The kind of choice a label row offers; LabelProperty only keeps it for the inspector.
/// </summary>
public enum SelectItem
{
}
