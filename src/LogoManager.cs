/*
 * Gives access to a single LogoManager, found lazily, which is kept across scene loads.
 */
using UnityEngine;

public class LogoManager : MonoBehaviour {

	private static volatile LogoManager instance;
	
	public GameObject SolviNex_Logo;
	public GameObject PelriNex_Logo;
	
	bool LogoShowing = false;
	
	public static LogoManager Instance{
		get{
			if(instance == null){
				// If the scene has none, the Prefab/LogoManager resource is instantiated and a new
				// LogoManager component is added to it.
				instance =  FindObjectOfType(typeof(LogoManager)) as LogoManager;
				
				if(instance == null){
					var prefab = Resources.Load("Prefab/LogoManager");
					var go = (GameObject)Instantiate(prefab);
					instance = go.AddComponent(typeof(LogoManager)) as LogoManager;
				}
			}
			
			return instance;
		}
	}
	
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(this);
	}
	
	// Update is called once per frame
	void Update () {
	
		if(!LogoShowing){
			
		}
		
	}
	
	public void test(){
		
	}
	
    void OnApplicationQuit()
    {
       instance = null;
    }
	
}
