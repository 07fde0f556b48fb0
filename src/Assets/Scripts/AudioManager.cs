/*
 * Plays background music, sound effects and voice clips that it loads from the Resources folders
 * Bgm/, SE/ and Voice/. Awake stores the component in a static field, and other scripts reach it
 * through AudioManager.instance. playBGM and playSE reuse two fixed AudioSources. The
 * underscore-prefixed methods instead keep one AudioSource per clip name in three dictionaries,
 * and getSource creates each one lazily. Stop calls leave those components in place so they can
 * play again, while Destroy calls remove them from the dictionary and from the GameObject,
 * optionally after the fade time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so a later AudioManager that wakes replaces the earlier one here.
    /// </summary>
    public static AudioManager instance;
	
	/// <summary>
	/// Not serialized, so Awake normally finds it unset and adds a fresh AudioSource.
	/// </summary>
	[NonSerialized]
    public AudioSource BGMsource;
	
	AudioSource SEsource;	

    //名前ごとのAudioSource
    Dictionary<string, AudioSource> dicBGM = new Dictionary<string, AudioSource>();
    Dictionary<string, AudioSource> dicSE = new Dictionary<string, AudioSource>();
    Dictionary<string, AudioSource> dicVOICE = new Dictionary<string, AudioSource>();
    /// <summary>
    /// Seconds used both for the length of the fadeOut ramp and as the destroy delay when
    /// destroySources fades.
    /// </summary>
    const float fFadeTime = 1.0f;

    void Awake () {
        instance = this;
		
        if (!BGMsource) {
            BGMsource = gameObject.AddComponent<AudioSource>();
        }
		
        if (!SEsource) {
            SEsource = gameObject.AddComponent<AudioSource>();
        }
    }
	
    public void stopSound () {
    }
	
    /// <summary>
    /// Replaces the clip on the shared BGM source and restarts it looping; a name with no matching
    /// asset leaves the clip null.
    /// </summary>
    public void playBGM (string strSoundName = ""){
        stopSound();
        BGMsource.loop = true;
        BGMsource.Stop();
        BGMsource.clip = Resources.Load( "Bgm/" + strSoundName) as AudioClip;
        BGMsource.Play();
    }
	
    /// <summary>
    /// Shares one SE source, so each call cuts off whatever effect this method started before.
    /// </summary>
    public void playSE (string strSEName = "", bool isLoop = false) {
    	if(isLoop){
    		SEsource.loop = true;
    	}else{
    		SEsource.loop = false;
    	}
        SEsource.Stop();
        SEsource.clip = Resources.Load( "SE/" + strSEName) as AudioClip;
        SEsource.Play();
    }	
    /// <summary>
    /// Returns the cached source for sName, or adds a new AudioSource whose clip is loaded once
    /// from sFolder + sName. The !asTarget test also treats an entry whose component has been
    /// destroyed as missing, so that name gets a fresh source.
    /// </summary>
    AudioSource getSource (Dictionary<string, AudioSource> dicSource, string sFolder, string sName) {
        AudioSource asTarget;
        if (!dicSource.TryGetValue(sName, out asTarget) || !asTarget) {
            asTarget = gameObject.AddComponent<AudioSource>();
            asTarget.clip = Resources.Load(sFolder + sName) as AudioClip;
            dicSource[sName] = asTarget;
        }
        return asTarget;
    }

    void playSource (AudioSource asTarget, float fVolume, bool isLoop) {
        asTarget.volume = fVolume;
        asTarget.loop = isLoop;
        asTarget.Play();
    }

    /// <summary>
    /// Names that are not in the dictionary, or whose component is gone, are skipped. With bFade,
    /// each source gets its own fadeOut coroutine running on this MonoBehaviour.
    /// </summary>
    void stopSources (Dictionary<string, AudioSource> dicSource, string[] strNames, bool bFade) {
        foreach (string sName in strNames) {
            AudioSource asTarget;
            if (dicSource.TryGetValue(sName, out asTarget) && asTarget) {
                if (bFade) {
                    StartCoroutine(fadeOut(asTarget));
                } else {
                    asTarget.Stop();
                }
            }
        }
    }

    /// <summary>
    /// Removes the entry at once but delays destroying the component by fFadeTime when bFade is
    /// set, so a running fade can finish. A getSource call for the same name in the meantime
    /// creates a new component.
    /// </summary>
    void destroySources (Dictionary<string, AudioSource> dicSource, string[] strNames, bool bFade) {
        foreach (string sName in strNames) {
            AudioSource asTarget;
            if (dicSource.TryGetValue(sName, out asTarget)) {
                Destroy(asTarget, bFade ? fFadeTime : 0f);
                dicSource.Remove(sName);
            }
        }
    }

    string[] allNames (Dictionary<string, AudioSource> dicSource) {
        // Copies the keys so destroySources can remove entries without modifying the collection it
        // iterates.
        return new List<string>(dicSource.Keys).ToArray();
    }

    /// <summary>
    /// Lowers volume linearly to zero over fFadeTime; for example, starting at 0.8, it is 0.4 after
    /// half a second. It then stops the source and restores the starting volume so the next Play is
    /// not silent. The loop ends early if the source is destroyed.
    /// </summary>
    IEnumerator fadeOut (AudioSource asTarget) {
        float fStartVolume = asTarget.volume;
        for (float fTime = 0f; fTime < fFadeTime && asTarget; fTime += Time.deltaTime) {
            asTarget.volume = fStartVolume * (1f - fTime / fFadeTime);
            yield return null;
        }
        if (asTarget) {
            asTarget.Stop();
            asTarget.volume = fStartVolume;
        }
    }

    /// <summary>
    /// With isPlay false the source is only prepared, and a later _BGM_Play starts it.
    /// </summary>
    public void _BGM_SetData (string strBGMName, bool isPlay, float fVolume, bool isLoop) {
        AudioSource asBGM = getSource(dicBGM, "Bgm/", strBGMName);
        asBGM.volume = fVolume;
        asBGM.loop = isLoop;
        if (isPlay) {
            asBGM.Play();
        }
    }

    public void _BGM_Play (string strBGMName) {
        getSource(dicBGM, "Bgm/", strBGMName).Play();
    }

    /// <summary>
    /// Always fades, unlike the voice and SE single-stop methods.
    /// </summary>
    public void _BGM_EffectStop (string strBGMName) {
        stopSources(dicBGM, new string[]{strBGMName}, true);
    }

    public void _BGM_StopALL (bool bFade) {
        stopSources(dicBGM, allNames(dicBGM), bFade);
    }

    public void _BGM_Destroy () {
        _BGM_DestroyALL(false);
    }

    public void _BGM_DestroyALL (bool bFade) {
        destroySources(dicBGM, allNames(dicBGM), bFade);
    }

    public void _SE_Play (string strSEName, bool isLoop = false) {
        _SE_PlayVolume(strSEName, 1.0f, isLoop);
    }

    public void _SE_PlayVolume (string strSEName, float fVolume, bool isLoop = false) {
        playSource(getSource(dicSE, "SE/", strSEName), fVolume, isLoop);
    }

    public void _SE_Stop (string[] strSENames) {
        stopSources(dicSE, strSENames, false);
    }

    public void _SE_StopALL (bool bFade) {
        stopSources(dicSE, allNames(dicSE), bFade);
    }

    public void _SE_Destroy (string[] strSENames) {
        destroySources(dicSE, strSENames, false);
    }

    public void _SE_DestroyALL (bool bFade) {
        destroySources(dicSE, allNames(dicSE), bFade);
    }

    /// <summary>
    /// isStopOther stops every other voice, without fading, before this one plays at full volume.
    /// </summary>
    public void _VOICE_Play (string strVoiceName, bool isLoop = false, bool isStopOther = false) {
        if (isStopOther) {
            _VOICE_StopALL(false);
        }
        playSource(getSource(dicVOICE, "Voice/", strVoiceName), 1.0f, isLoop);
    }

    public void _VOICE_Stop (string strVoiceName) {
        stopSources(dicVOICE, new string[]{strVoiceName}, false);
    }

    public void _VOICE_StopALL (bool bFade) {
        stopSources(dicVOICE, allNames(dicVOICE), bFade);
    }

    public void _VOICE_Destroy (string[] strVoiceNames) {
        destroySources(dicVOICE, strVoiceNames, false);
    }

    public void _VOICE_DestroyALL (bool bFade) {
        destroySources(dicVOICE, allNames(dicVOICE), bFade);
    }

    /// <summary>
    /// Creates and caches a voice source, if needed, just to read its clip; returns 0 when the clip
    /// could not be loaded.
    /// </summary>
    public float _VOICE_ReturnAudioLength (string strVoiceName) {
        AudioClip acVoice = getSource(dicVOICE, "Voice/", strVoiceName).clip;
        return acVoice ? acVoice.length : 0f;
    }

    public void _Audio_StopALL () {
        _BGM_StopALL(false);
        _SE_StopALL(false);
        _VOICE_StopALL(false);
    }

    public void _Audio_DestroyALL () {
        _BGM_DestroyALL(false);
        _SE_DestroyALL(false);
        _VOICE_DestroyALL(false);
    }
}
