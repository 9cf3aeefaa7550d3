/*
 * Shows a popup with a title and a description, then hides it three seconds later through a
 * coroutine started by WaitAndCall. Awake registers the component as the static Instance, so
 * callers reach whichever instance woke last.
 */
using UnityEngine;

public class AchievementWindow : MonoBehaviourExt
{
    public static AchievementWindow Instance { get; private set; }
    
    public Showable achievementShowable;
    public UILabel titleLabel;
    public UILabel descriptionLabel;
    
	private void Awake()
	{
        Instance = this;
    }
    
    public void ShowAchievement(string title, string description)
    {
        // A null or empty argument leaves the label's previous text in place, so a popup can reuse
        // the last title or description.
        if (!string.IsNullOrEmpty(title))
        {
            titleLabel.text = title;
        }    
        
        if (!string.IsNullOrEmpty(description))
        {
            descriptionLabel.text = description;
        } 
        
        achievementShowable.Show();
        // An earlier popup's hide timer is stopped, so each popup stays its full 3 seconds.
        StopAllCoroutines();
        StartCoroutine(WaitAndCall(3f, () => { achievementShowable.Hide(); }));
    }
    
    [ContextMenu("Test")]
    void Test()
    {
        // With both arguments null, this shows the popup with whatever text the labels already
        // hold.
        ShowAchievement(null, null);
    }
}
