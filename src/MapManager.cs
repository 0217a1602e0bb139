/*
 * Loops two background tiles so they scroll without end. Each frame the tile further left is
 * translated and the other is snapped one Map1 width to its right. A tile that passes more than
 * one width left of the origin jumps to the right of its partner. Scrolling always runs when no
 * GameManager exists; otherwise it runs only while GameManager reports scrolling and is not
 * paused.
 */
using UnityEngine;

public class MapManager : MonoBehaviour {

	public GameObject Map1;
	public GameObject Map2;
	
	Transform map1Transform;
	Transform map2Transform;
	
	public float scrollSpeed = 0.1f;
	
	
	void Awake () {
		map1Transform = Map1.transform;
		map2Transform = Map2.transform;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(GameManager.Instance == null){
			ScrollProcess();
		} else {
			if(GameManager.Instance.IsScroll()){
				if(GameManager.Instance.GetState() == GameManager.GameState.PAUSE) return;
				ScrollProcess();
			}
		}
	}
	
	void ScrollProcess(){
		float deltaTime = Time.deltaTime;


		// Only the leftmost tile moves and the other is placed from it, so the gap between them
		// stays exactly one width.
		if(map1Transform.localPosition.x < map2Transform.localPosition.x){
			map1Transform.Translate(Vector3.right * scrollSpeed * deltaTime);
			Vector3 pos = map1Transform.localPosition;
			pos.x = map1Transform.localPosition.x + map1Transform.localScale.x;
			map2Transform.localPosition = pos;	
			
		}else{
			map2Transform.Translate(Vector3.right * scrollSpeed * deltaTime);
			Vector3 pos = map2Transform.localPosition;
			pos.x = map2Transform.localPosition.x + map1Transform.localScale.x;
			map1Transform.localPosition = pos;
			
		}
		
		// Both wrap checks use Map1's scale, so the tiles must share a width; e.g. with width
		// 1024, a tile left of -1024 moves to its partner's x + 1024.
		if(map1Transform.localPosition.x < -map1Transform.localScale.x ){
			Vector3 pos = map1Transform.localPosition;
			pos.x = map2Transform.localPosition.x + map1Transform.localScale.x;
			map1Transform.localPosition = pos;
		}
		if(map2Transform.localPosition.x < -map1Transform.localScale.x  ){
			Vector3 pos = map2Transform.localPosition;
			pos.x = map1Transform.localPosition.x + map1Transform.localScale.x;
			map2Transform.localPosition = pos;
		}
		
	}
	
	public float GetSpeed(){
		return scrollSpeed;
	}
	public void SetSpeed(float x){
		scrollSpeed = x;
	}
}
