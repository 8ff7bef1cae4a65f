/// <summary>
/// A row of the label tree that folds (OnHide) and unfolds (OnShow).
/// </summary>
public interface LaberItem
{
    void OnHide();
    void OnShow();
}
