using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Effects by name, each name with its own pool. An effect object is named after its pool and
/// shows the texture Resources/fx/&lt;name&gt;.
/// </summary>
public class FxManager : MonoBehaviour {

	static FxManager instance;

	Dictionary<string, ObjectPool<GameObject>> pools = new Dictionary<string, ObjectPool<GameObject>>();

	public static FxManager Instance{
		get{ return instance; }
	}

	void Awake () {
		instance = this;
	}

	public GameObject Play_Fx(string name, Vector3 pos){
		GameObject fx = GetPool(name).pop();
		if(fx == null){
			fx = new GameObject(name);
			fx.transform.parent = transform;
			fx.AddComponent<Renderer>().material.mainTexture = Resources.Load("fx/" + name, typeof(Texture)) as Texture;
		}
		fx.transform.position = pos;
		fx.SetActive(true);
		return fx;
	}

	public IEnumerator PushGO(string name, GameObject obj, float waitSecond){
		yield return new WaitForSeconds(waitSecond);
		obj.SetActive(false);
		GetPool(name).push(obj);
	}

	ObjectPool<GameObject> GetPool(string name){
		if(!pools.ContainsKey(name)){
			pools[name] = new ObjectPool<GameObject>();
		}
		return pools[name];
	}
}
