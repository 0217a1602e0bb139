using UnityEngine;

public class PrincessManager : MonoBehaviour {

	public GameObject objHeart;

	/// <summary>
	/// Hides the heart once its animation has played.
	/// </summary>
	public void DisableHeart(){
		objHeart.SetActive(false);
	}
}
