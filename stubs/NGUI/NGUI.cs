// Replacement for the NGUI kit (not this project's code): the widgets and helpers the scripts call.
using System.Linq;
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
	public Color32 color = new Color32(255, 255, 255, 255);
	public Font trueTypeFont;
	public int fontSize = 20;
}

public class UISprite : MonoBehaviour {
	public float fillAmount = 1.0f;
}

public class UITexture : MonoBehaviour {
	public Texture mainTexture;
}

/// <summary>Lays out the active children in rows of maxPerLine, cellWidth by cellHeight pixels.</summary>
public class UIGrid : MonoBehaviour {
	public float cellWidth = 100.0f;
	public float cellHeight = 100.0f;
	public int maxPerLine = 5;

	public void Reposition(){
		Transform[] items = transform.children.Where(t => t.gameObject.activeSelf).ToArray();
		for(int i = 0; i < items.Length; i++){
			items[i].localPosition = new Vector3(cellWidth * (i % maxPerLine), -cellHeight * (i / maxPerLine), 0);
		}
	}
}

public static class NGUITools {
	/// <summary>A copy of the prefab under parent, keeping the prefab's name.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab){
		var go = (GameObject)Object.Instantiate(prefab);
		go.name = prefab.name;
		go.transform.parent = parent.transform;
		return go;
	}
}

/// <summary>The tooltip window: Show(text) fills its label and shows it, Show(null) hides it.</summary>
public class UITooltip : MonoBehaviour {
	static UITooltip instance;
	public UILabel text;

	void Awake(){
		instance = this;
	}

	public static void Show(string tooltipText){
		if(instance == null) return;
		instance.text.text = tooltipText ?? "";
		instance.text.gameObject.SetActive(!string.IsNullOrEmpty(tooltipText));
	}
}
