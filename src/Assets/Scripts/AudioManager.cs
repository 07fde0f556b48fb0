using UnityEngine;
using System;

public class AudioManagerBk : MonoBehaviour {
    public static AudioManagerBk instance;
	
	[NonSerialized]
    public AudioSource BGMsource;
	
	AudioSource SEsource;	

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
	
    public void playBGM (string strSoundName = ""){
        stopSound();
        BGMsource.loop = true;
        BGMsource.Stop();
        BGMsource.clip = Resources.Load( "Bgm/" + strSoundName) as AudioClip;
        BGMsource.Play();
    }
	
    public void playSE (string strSEName = "", bool isLoop = false) {
    	if(isLoop){
    		SEsource.loop = true;
    	}
        SEsource.Stop();
        SEsource.clip = Resources.Load( "SE/" + strSEName) as AudioClip;
        SEsource.Play();
    }	
}
