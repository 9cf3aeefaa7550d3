using UnityEngine;

/// <summary>
/// A list that asks its delegate for its rows and shows them under its grid.
/// </summary>
public class ScrollView : MonoBehaviour
{
    public ScrollViewDelegate scrollDelegate;
    public Transform grid;

    private void Start()
    {
        for (int i = 0; i < scrollDelegate.Count; i++)
        {
            var row = scrollDelegate.ObjectAtIndex(i);
            row.transform.parent = grid;
        }
    }
}
