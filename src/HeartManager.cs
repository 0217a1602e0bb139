using UnityEngine;

public class HeartManager : MonoBehaviour {
    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }
    public void DisableHeart()
    {
        // Looks up "Princess" by name on every call, so the call fails if no object has that name
        // or it lacks a PrincessManager.
        GameObject.Find("Princess").GetComponent<PrincessManager>().DisableHeart();
    }
}
