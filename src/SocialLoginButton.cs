/*
 * Depending on openAchievements, either opens the social achievements screen or starts a social
 * login with no callback. With hideIfLogined set, the button deactivates itself at Start if the
 * player is already logged in.
 */
using UnityEngine;

public class SocialLoginButton : MonoBehaviour
{
    public bool openAchievements;
    public bool hideIfLogined;

    private void Start()
    {
        if (hideIfLogined && SocialPlayer.IsLogined)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnClick()
    {
        if (openAchievements)
        {
			SocialPlayer.OpenAchievements();
        }
        else
        {
            SocialPlayer.Login(null);
        }
    }
}
