/// <summary>
/// Kept in the local save; every change is marked and written at once.
/// </summary>
public interface ISaveable
{
    string SaveLocal();

    void LoadFromLocal();

    void MarkAsChanged();
}
