using UnityEngine;

/// <summary>
/// Hands a scroll view its rows.
/// </summary>
public abstract class ScrollViewDelegate : MonoBehaviour
{
    public abstract int Count { get; }

    public abstract GameObject ObjectAtIndex(int index);
}
