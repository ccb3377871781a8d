/*
 * Keeps the player's volume and on/off setting in PlayerPrefs and applies them to the listed audio
 * sources every frame. A slider, if assigned, loads the stored volume and writes changes back. The
 * on/off buttons call musicIsOn and musicIsOff, which store 1 or -1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MusicController : MonoBehaviour
{
    public Slider set_volume;
    public GameObject onBtn;
    public GameObject offBtn;
    public AudioSource[] source;
    /// <summary>
    /// 1 or 0 means the audio plays and -1 means it is muted. A missing key reads as 0.
    /// </summary>
    public int musicOn_Off = 1;
    public float volume = 1;
    // Start is called before the first frame update
    void Start()
    {
        if (set_volume!=null) {
            if (!PlayerPrefs.HasKey("volume")) {
                set_volume.value =1;
                PlayerPrefs.SetFloat("volume", set_volume.value);
            }
            else {
                set_volume.value =PlayerPrefs.GetFloat("volume");
            }
        }

        // Scene 0 stores a default volume of 1 even when no slider is assigned.
        if (SceneManager.GetActiveScene().buildIndex == 0 && !PlayerPrefs.HasKey("volume")) {
            PlayerPrefs.SetFloat("volume", 1);
        }
        
        if (onBtn != null && offBtn!=null) {
            // The on and off buttons are updated only for the values 1 and -1. With 0 they keep
            // their current state.
            if (PlayerPrefs.GetInt("musicOn_Off")==1) {
                onBtn.SetActive(true);
                offBtn.SetActive(false);
            }
            if (PlayerPrefs.GetInt("musicOn_Off")==-1) {
                onBtn.SetActive(false);
                offBtn.SetActive(true);
            }
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        if (set_volume!=null) {
            // Volume is written to PlayerPrefs only when the slider value changes.
            if (volume != set_volume.value) {
                PlayerPrefs.SetFloat("volume", set_volume.value);
                volume = set_volume.value;
            }
        }

        // When not muted, every source is unmuted and set to the stored volume.
        if (PlayerPrefs.GetInt("musicOn_Off")==1 || PlayerPrefs.GetInt("musicOn_Off")==0) {
            for (int i=0;i<source.Length;i++) {
                source[i].mute = false;
                if (source[i].volume != PlayerPrefs.GetFloat("volume")) {
                    source[i].volume = PlayerPrefs.GetFloat("volume");
                }
            }
        }
        else if (PlayerPrefs.GetInt("musicOn_Off")==-1) {
            for (int i=0;i<source.Length;i++) {
                source[i].mute = true;
            }
        }
    }

    public void musicIsOn()
    {
        PlayerPrefs.SetInt("musicOn_Off", 1);
    }
    public void musicIsOff()
    {
        PlayerPrefs.SetInt("musicOn_Off", -1);
    }

}
