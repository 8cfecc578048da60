/*
 * Spawns sound entities as children of this object. setBGM fades out every current BGM and starts
 * a looping one from bgm, and playSound starts a one-shot from se. The mute methods act on every
 * object tagged "sound", each of which is expected to carry soundEntityScript.
 */
using UnityEngine;

public class soundScript : MonoBehaviour {
	private const int maxEntity = 128;

	public GameObject sound;
	public AudioClip[] bgm;
	public AudioClip[] se;
	
	public void muteSound(){
		GameObject[] obj = GameObject.FindGameObjectsWithTag("sound");
		for (int i=0; i<obj.Length; i++) {
			
			if(obj[i].GetComponent<soundEntityScript>().isBGM){
				obj[i].GetComponent<soundEntityScript>().fadeOut();
			}
			else{
				// Non-BGM effects stop at once instead of fading.
				Destroy(obj[i]);
			}
		}
	}

	public void muteBGM(){
		GameObject[] obj = GameObject.FindGameObjectsWithTag("sound");
		for (int i=0; i<obj.Length; i++) {
			
			if(obj[i].GetComponent<soundEntityScript>().isBGM){
				obj[i].GetComponent<soundEntityScript>().fadeOut();
			}
		}
		
	}
	

	public void setBGM(int Index){
		GameObject[] obj = GameObject.FindGameObjectsWithTag("sound");
		for (int i=0; i<obj.Length; i++) {
			
			if(obj[i].GetComponent<soundEntityScript>().isBGM){
				obj[i].GetComponent<soundEntityScript>().fadeOut();
			}
		}
	
		GameObject instance = (GameObject)Instantiate(sound, this.transform.position, Quaternion.identity);
		instance.transform.parent = this.transform;
		instance.GetComponent<soundEntityScript>().setLoop(true);
		instance.GetComponent<soundEntityScript>().setBGM(true);
		instance.audio.clip = bgm[Index];
	}

	public void playSound(int Index){
		// Counts before spawning, so with 128 sounds already present one more is still created,
		// for 129 in total.
		if(GameObject.FindGameObjectsWithTag("sound").Length > maxEntity) return;
		GameObject instance = (GameObject)Instantiate(sound, this.transform.position, Quaternion.identity);
		instance.transform.parent = this.transform;
		instance.audio.clip = se[Index];
	}
}
