/// <summary>
/// The shop's item panel.
/// </summary>
public class TestShow : Showable
{
    public bool isShowing
    {
        get { return showed; }
    }
}
