/*
 * Plays named sound effects through a ring of ten AudioSources parented to the main camera. Clips
 * and volumes are loaded once from Resources into tables keyed by name. Callers reach the player
 * through Instance, which reuses or creates it, then call Play with a key.
 */
using UnityEngine;
using System.Collections;

public class AudioPlayer : MonoBehaviour {
	internal AudioSource[] audioSources;
	private int audioSourceIndex;
	
	private static AudioPlayer m_Instance;
	public Hashtable audioClips;
	public Hashtable audioVolumes;
	
	
    public static AudioPlayer Instance
    {
        get
        {
            // A scene object named AudioPlayer is reused first; only if none exists is a new one
            // created, whose Awake builds the pool.
            if (m_Instance == null)
            {
                if (GameObject.Find("AudioPlayer") != null)
                    m_Instance = GameObject.Find("AudioPlayer").GetComponent<AudioPlayer>();
                
                if (m_Instance == null)
                {
                    GameObject go = new GameObject("AudioPlayer");
                    m_Instance = go.AddComponent<AudioPlayer>();
                }
            }
            return m_Instance;
        }
    }
	
	
	void Awake () {
	
		int maxAudioSources = 10;		
		audioSources = new AudioSource[maxAudioSources];
		
		// Every source sits at the camera's origin, so all one-shots play from the camera's
		// position.
		for (int i = 0; i < maxAudioSources; i++) {
			GameObject obj = new GameObject("AudioSource "+i);
			audioSources[i] = obj.AddComponent<AudioSource>();
			audioSources[i].loop = false;
			audioSources[i].transform.parent = Camera.main.transform;
			audioSources[i].transform.localPosition = Vector3.zero;
		}
		
		
		audioClips = new Hashtable ();
		audioVolumes = new Hashtable ();
	
		audioClips.Add ("Pickup",(AudioClip)Resources.Load("Sounds/pickup2"));
		audioVolumes.Add ("Pickup", 0.4f);
		
		audioClips.Add ("Impact1",(AudioClip)Resources.Load("Sounds/impact1"));
		audioVolumes.Add ("Impact1", 0.4f);
		
		audioClips.Add ("Impact2",(AudioClip)Resources.Load("Sounds/impact2"));
		audioVolumes.Add ("Impact2", 0.4f);
		
		audioClips.Add ("Impact3",(AudioClip)Resources.Load("Sounds/impact3"));
		audioVolumes.Add ("Impact3", 0.4f);
		
		audioClips.Add ("Impact4",(AudioClip)Resources.Load("Sounds/impact4"));
		audioVolumes.Add ("Impact4", 0.4f);
		
		audioClips.Add ("BoostZone",(AudioClip)Resources.Load("Sounds/boostzone"));
		audioVolumes.Add ("BoostZone", 0.7f);
		
		audioClips.Add ("CarSelect",(AudioClip)Resources.Load("Sounds/uiselectcar"));
		audioVolumes.Add ("CarSelect", 0.5f);
		
		transform.parent = Camera.main.transform;
		transform.localPosition = Vector3.zero;	
	}
	
	
	public void Play(string name){
		if(Globals.fxOn==-1) 
	    	return;	
		// Integer Random.Range excludes its upper bound, so this yields Impact1 to Impact4; for
		// example, 3 gives Impact3.
		if(name=="Impact") {
			name = "Impact"+Random.Range(1,5); 
		}	
		// An unknown key finds no volume in the table, and the cast then throws.
		audioSources[audioSourceIndex].volume = (float)audioVolumes[name];
		audioSources[audioSourceIndex].PlayOneShot((AudioClip)audioClips[name]);
		// Round-robin: after source 9 the index wraps to 0, so the eleventh sound goes to the
		// first source again.
		audioSourceIndex++;
		if(audioSourceIndex > 9)
			audioSourceIndex=0;
	}


}
