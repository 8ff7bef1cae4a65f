/// <summary>
/// A data holder kept by NewManageData: UpdateData takes the newest value of its kind.
/// </summary>
public interface IData
{
    void UpdateData(object newData);
}
