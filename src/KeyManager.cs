/*
 * Moves a key pickup in two phases: it falls under physics until its local y reaches -200, then
 * glides to the object named Key, adds one key and returns itself to GameManager's key pool.
 */
using UnityEngine;

public class KeyManager : MonoBehaviour {
	
	bool bToKey = false;
	Vector3 targetPos;
	
	void Start () {	
		targetPos = GameObject.Find("Key").transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		if(!bToKey){
			if(this.transform.localPosition.y <= -200.0f){
				this.rigidbody.velocity = Vector3.zero;
				this.rigidbody.useGravity = false;
				
				bToKey = true;
			}
		}
		else{
			// Lerping by 8 × deltaTime eases out: at 60 fps each frame covers about 13% of the
			// remaining gap.
			this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, targetPos, 8.0f * Time.deltaTime);
					
			if(Vector3.Distance(this.transform.localPosition, targetPos) < 5.0f){
				CharacterManager.Instance.AddKey(1);
					
				StartCoroutine(GameManager.Instance.PushGO(GameManager.Instance.keyPool, this.gameObject, 0.0f));
				
				bToKey = false;
				
				SoundManager.Instance.Play_Effect_Sound("sfx_se_get_chest_key_01", false);
			}			
		}
	}
	
	public void DeactiveKey(){
		
		StartCoroutine(GameManager.Instance.PushGO(GameManager.Instance.keyPool, this.gameObject, 0.0f));
	
	}
}
