/*
 * Lets the player raise or lower music and sound volume in steps of 0.1 with plus and minus
 * buttons. Each step keeps the slider, MasterAudio and the saved PlayerPrefs value in sync.
 */
using UnityEngine;

public class MusicOptions : MonoBehaviour
{
    public UISlider musicSlider;
    public UISlider soundSlider;
    private void OnEnable()
    {
        // The sliders are refreshed from MasterAudio each time the panel is enabled, so they
        // reflect changes made elsewhere.
        musicSlider.value = MasterAudio.PlaylistMasterVolume;
        soundSlider.value = MasterAudio.MasterVolumeLevel;
    }
    
    public void OnClickMinusMusic()
    {
        ChangeMusicVolume(-0.1F);
    }
    
    private void ChangeMusicVolume(float val)
    {
        // The volume is read back from the slider after the change, so MasterAudio and prefs get
        // whatever value the slider holds.
        musicSlider.value += val;
        MasterAudio.PlaylistMasterVolume = musicSlider.value;
        PlayerPrefs.SetFloat("music_volume", musicSlider.value);
    }
    
    public void OnClickPlusMusic()
    {
        ChangeMusicVolume(0.1F);
    }
    
    public void OnClickMinusSound()
    {
        ChangeSoundVolume(-0.1f);
    }
    
    private void ChangeSoundVolume(float val)
    {
        soundSlider.value += val;
        MasterAudio.MasterVolumeLevel = soundSlider.value;
        // Sound volume also drives NGUI's UI sound volume, which music volume does not.
        NGUITools.soundVolume = soundSlider.value;
        PlayerPrefs.SetFloat("sound_volume", soundSlider.value);
    }
    
    public void OnClickPlusSound()
    {
        ChangeSoundVolume(0.1f);
    }
}
