/*
 * On start, each cube draws no from 0 to 6. A 4 shows the ice child, a 3 shrinks obj to 0.6 scale,
 * and a 2 makes obj sway sideways every frame in Update. PlaySound plays effectsound once on the
 * attached AudioSource.
 */
using UnityEngine;

public class IceCube : MonoBehaviour {

	public AudioClip effectsound;
	public GameObject effect;
	public GameObject obj;
	public GameObject ice;
	public int no;
	private int speed=1;

	void Start () {
		no=Random.Range(0,7);
		if(no==4){
			ice.gameObject.SetActive(true);
		}
		if(no==3){
			iTween.ScaleTo(obj.gameObject,iTween.Hash("x",0.6f,"y",0.6f,"time",0.4f));
			Invoke("Check",0.3f);
		}

	
	}
	void Check(){
	}
	void Update () {
		if(no==2){
			// Direction reverses once local x leaves ±0.5 heading outward. It moves at 1 unit per second.
			if((obj.transform.localPosition.x<-0.5f && speed>0) || (obj.transform.localPosition.x>0.5f && speed<0)){
				speed=-speed;
			}
			obj.gameObject.transform.Translate(Vector3.left*speed*Time.deltaTime);
		}



	}
	public void PlaySound(){
		AudioSource aud=GetComponent<AudioSource>();
		aud.PlayOneShot(effectsound,1);
	}
}
