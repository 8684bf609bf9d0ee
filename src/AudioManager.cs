/*
 * Keeps each sound in its own child object named after the sound, with one AudioSource, created
 * and loaded from Resources the first time that name is played or set. BGM, SE and voices use
 * separate dictionaries and folders, so the same name can exist in each. Stop and destroy calls
 * take an exact name, a list of name prefixes or everything. The static instance and
 * DontDestroyOnLoad let any scene play through the one manager.
 */
using UnityEngine;
using System.Collections.Generic;

//--音の管理：音の名前ごとに子オブジェクト（名前＝音の名前）に AudioSource を１つ作り、BGM/SE/VOICE ごとに名前で持つ--//
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    /// <summary>
    /// Keyed by sound name; a sound stays here until destroyed, so replaying reuses its source.
    /// </summary>
    private Dictionary<string, AudioSource> dicBGM = new Dictionary<string, AudioSource>();
    private Dictionary<string, AudioSource> dicSE = new Dictionary<string, AudioSource>();
    private Dictionary<string, AudioSource> dicVOICE = new Dictionary<string, AudioSource>();

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);//シーンまたいで存在させる
    }

    //--BGM--//
    //bPlay：true ならすぐ再生する
    public void _BGM_SetData(string name, bool bPlay, float volume, bool loop)
    {
        // Volume and loop are set even when bPlay is false, so a later _BGM_Play uses them.
        AudioSource source = getSource(dicBGM, "Bgm/", name);
        source.volume = volume;
        source.loop = loop;
        if (bPlay)
        {
            _BGM_Play(name);
        }
    }
    public void _BGM_Play(string name)
    {
        AudioSource source = getSource(dicBGM, "Bgm/", name);
        // Stop before Play restarts the clip from the start instead of leaving it playing.
        source.Stop();
        source.Play();
    }
    //b：呼び出し側から用途の見えないフラグ（受け取るだけ）
    public void _BGM_StopALL(bool b = true)
    {
        stopSound(dicBGM, null);
    }
    //bUnload：true なら消したあと使っていないアセットを解放する
    public void _BGM_DestroyALL(bool bUnload = true)
    {
        destroySound(dicBGM, null);
        if (bUnload)
        {
            // Run after the sources are destroyed, so their clips are no longer referenced and can
            // be freed.
            Resources.UnloadUnusedAssets();
        }
    }

    //--SE--//
    public void _SE_Play(string name, bool loop = false)
    {
        _SE_PlayVolume(name, 1f, loop);
    }
    public void _SE_PlayVolume(string name, float volume, bool loop = false)
    {
        playSound(getSource(dicSE, "SE/", name), volume, loop);
    }
    public void _SE_Stop(string name)
    {
        // Unlike play, an unknown name does nothing and creates no source.
        if (dicSE.ContainsKey(name))
        {
            dicSE[name].Stop();
        }
    }
    //names のどれかで始まる名前の音を止める
    public void _SE_Stop(string[] names)
    {
        stopSound(dicSE, names);
    }
    public void _SE_Destroy(string name)
    {
        if (dicSE.ContainsKey(name))
        {
            Destroy(dicSE[name].gameObject);
            dicSE.Remove(name);
        }
    }
    //names のどれかで始まる名前の音を消す
    public void _SE_Destroy(string[] names)
    {
        destroySound(dicSE, names);
    }
    public void _SE_StopALL()
    {
        stopSound(dicSE, null);
    }
    public void _SE_DestroyALL()
    {
        destroySound(dicSE, null);
    }

    //--VOICE--//
    //bStopOther：true なら鳴っている他のボイスを止めてから鳴らす
    public void _VOICE_Play(string name, bool loop, bool bStopOther = true)
    {
        if (bStopOther)
        {
            // This stops the named voice too; it then restarts from the beginning.
            stopSound(dicVOICE, null);
        }
        playSound(getSource(dicVOICE, "Voice/", name), 1f, loop);
    }
    //ボイスの長さ（秒）：ファイルがなければ 0
    public float _VOICE_ReturnAudioLength(string name)
    {
        // Loads the clip directly and creates no source, so asking for a length plays nothing.
        AudioClip clip = Resources.Load("Voice/" + name) as AudioClip;
        return clip ? clip.length : 0f;
    }
    public void _VOICE_Destroy(string[] names)
    {
        destroySound(dicVOICE, names);
    }
    public void _VOICE_DestroyALL()
    {
        destroySound(dicVOICE, null);
    }

    //--全部--//
    public void _Audio_StopALL()
    {
        stopSound(dicBGM, null);
        stopSound(dicSE, null);
        stopSound(dicVOICE, null);
    }
    public void _Audio_DestroyALL()
    {
        destroySound(dicBGM, null);
        destroySound(dicSE, null);
        destroySound(dicVOICE, null);
    }

    //--名前の音を用意する（なければ子オブジェクトを作って folder からクリップを読み込む）--//
    private AudioSource getSource(Dictionary<string, AudioSource> dic, string folder, string name)
    {
        AudioSource source;
        if (!dic.TryGetValue(name, out source))
        {
            GameObject go = new GameObject(name);
            go.transform.parent = transform;
            source = go.AddComponent<AudioSource>();
            // A missing file leaves the source with a null clip; the name is still added, so later
            // calls reuse that empty source.
            source.clip = Resources.Load(folder + name) as AudioClip;
            dic.Add(name, source);
        }
        return source;
    }

    private void playSound(AudioSource source, float volume, bool loop)
    {
        source.volume = volume;
        source.loop = loop;
        source.Stop();
        source.Play();
    }

    //--names のどれかで始まる名前（null なら全部）--//
    private List<string> findNames(Dictionary<string, AudioSource> dic, string[] names)
    {
        // Keys are collected into a new list first, because destroySound removes entries while
        // iterating, and removing from a Dictionary during its own enumeration throws.
        List<string> list = new List<string>();
        foreach (string key in dic.Keys)
        {
            // Ordinal prefix match: names {"Fever"} selects "Fever" and "FeverTime", but not
            // "fever".
            if (names == null || System.Array.Exists(names, n => key.StartsWith(n, System.StringComparison.Ordinal)))
            {
                list.Add(key);
            }
        }
        return list;
    }

    private void stopSound(Dictionary<string, AudioSource> dic, string[] names)
    {
        foreach (string key in findNames(dic, names))
        {
            dic[key].Stop();
        }
    }

    private void destroySound(Dictionary<string, AudioSource> dic, string[] names)
    {
        foreach (string key in findNames(dic, names))
        {
            // Destroying the child object removes its AudioSource with it.
            Destroy(dic[key].gameObject);
            dic.Remove(key);
        }
    }
}
