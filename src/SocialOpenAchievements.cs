/*
 * Opens the social achievements screen when clicked.
 */
using UnityEngine;

public class SocialOpenAchievements : MonoBehaviour
{
    private void OnClick()
    {
        SocialPlayer.OpenAchievements();
    }
}
