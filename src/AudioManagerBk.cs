/*
 * Plays background music and sound effects through two AudioSource components that Awake adds to
 * this GameObject, loading each clip by name from the Resources folders "Bgm" and "SE". Awake
 * overwrites the static instance, so the component that wakes last is the one reached through it.
 */
using UnityEngine;

public class AudioManagerBk : MonoBehaviour
{

    public static AudioManagerBk instance;
    [System.NonSerialized]
    public AudioSource BGMsource;
    private AudioSource SEsource;

    void Awake()
    {
        instance = this;
        if (!BGMsource)
        {
            BGMsource = gameObject.AddComponent<AudioSource>();
        }
        if (!SEsource)
        {
            SEsource = gameObject.AddComponent<AudioSource>();
        }



    }






    public void stopSound()
    {

    }


    //--BGM再生--//
    public void playBGM(string strSoundName = "")
    {
        stopSound();
        BGMsource.loop = true;
        // Stopping before the clip swap makes a repeated call restart the track from its
        // beginning.
        BGMsource.Stop();
        //--指定のファイルをAudioClip型にして取得する--//
        BGMsource.clip = Resources.Load("Bgm/" + strSoundName) as AudioClip;

        BGMsource.Play();

    }
    //--SE再生--//
    public void playSE(string strSEName = "",bool isLoop = false)
    {
        // The loop setting is applied per call, so a looping effect keeps playing until the next
        // playSE call replaces it.
        SEsource.loop = isLoop;

        SEsource.Stop();
        //--指定のファイルをAudioClip型にして取得する--//
        SEsource.clip = Resources.Load("SE/" + strSEName) as AudioClip;

        SEsource.Play();

    }
}
