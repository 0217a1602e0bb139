/*
 * Holds the music and sound switches, read from plain preferences, and opens or closes the option
 * panel held by MainMenuManager.
 */
using UnityEngine;

/// <summary>
/// The saved options and the option panel of the menu.
/// </summary>
public class OptionManager : MonoBehaviour {

	static OptionManager instance;

	public bool bMusic = true;
	public bool bSound = true;

	public static OptionManager Instance{
		get{ return instance; }
	}

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// A key never stored reads as 1, so music and sound stay on until a 0 is saved.
	/// </summary>
	public void LoadOption(){
		bMusic = PlayerPrefs.GetInt("OptionMusic", 1) == 1;
		bSound = PlayerPrefs.GetInt("OptionSound", 1) == 1;
	}

	public void OpenOption(){
		MainMenuManager.Instance.objOptionPanel.SetActive(true);
	}

	public void CloseOption(){
		MainMenuManager.Instance.objOptionPanel.SetActive(false);
	}
}
