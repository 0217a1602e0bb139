/*
 * Scrolls two land tiles left while GameManager allows scrolling, and moves each tile that passes
 * the left edge to sit behind the other, so the ground repeats.
 */
using UnityEngine;

public class LandManager : MonoBehaviour {

	public GameObject Land1;
	public GameObject Land2;
	
	/// <summary>
	/// Units per second, since each step is scaled by deltaTime.
	/// </summary>
	public float scrollSpeed = 1.0f;
	
	// Use this for initialization
	void Start () {
				
	}
	
	// Update is called once per frame
	void Update () {
		
		if(GameManager.Instance.IsScroll()){
			
			float delta = Time.deltaTime;
			
			Land1.transform.Translate(Vector3.left * scrollSpeed * delta);
			Land2.transform.Translate(Vector3.left * scrollSpeed * delta);
				
			// Tiles stay 1295 units apart: with Land2 at -1, Land1 at -1296 wraps to 1294.
			if(Land1.transform.localPosition.x < -1295.0f){
				Vector3 pos = Land1.transform.localPosition;
				pos.x = Land2.transform.localPosition.x + 1295.0f;
				
				Land1.transform.localPosition = pos;
			}
			if(Land2.transform.localPosition.x < -1295.0f){
				Vector3 pos = Land2.transform.localPosition;
				pos.x = Land1.transform.localPosition.x + 1295.0f;
				
				Land2.transform.localPosition = pos;
			}
		}
	}
	
	public float GetSpeed(){
		return scrollSpeed;
	}
	
	public void SetSpeed(float x){
		scrollSpeed = x;
	}
}
