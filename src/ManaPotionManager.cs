/*
 * Drives a pooled mana potion pickup. It waits until its local y reaches -200, then stops its
 * rigidbody and homes on the ManaPotionButton. Once close, it adds one mana potion and returns
 * itself to the mana potion pool.
 */
using UnityEngine;

public class ManaPotionManager : MonoBehaviour {

	private bool bToPotion;

	private Vector3 targetPos;

	// Use this for initialization
	void Start () {
		targetPos = GameObject.Find ("ManaPotionButton").transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {

		if (bToPotion){
			// Each frame moves a deltaTime-scaled fraction of the remaining gap, so it never lands
			// exactly on the target; the 8-unit distance check below ends the flight.
			transform.localPosition = Vector3.Lerp(transform.localPosition,targetPos,8.0f*Time.deltaTime);

			if(Vector3.Distance(transform.localPosition, targetPos) < 8.0f){
				CharacterManager.Instance.AddManaPotion(1);
				StartCoroutine(GameManager.Instance.PushGO(GameManager.Instance.manaPotionPool, this.gameObject,0f));
				bToPotion = false;
				SoundManager.Instance.Play_Effect_Sound("sfx_se_get_potion_01", false);
			}
			
		} else {
			if (transform.localPosition.y <= -200f){
				rigidbody.velocity = Vector3.zero;
				rigidbody.useGravity = false;
				bToPotion = true;
			}
		}
	}

	public void Init(){
		bToPotion = false;
	}

	public void DeactivePotion(){
		StartCoroutine(GameManager.Instance.PushGO(GameManager.Instance.manaPotionPool, this.gameObject,0f));
	}
}
