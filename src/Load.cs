using UnityEngine;

public class Load : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Jumps straight to the Title scene, which must be in the build.
        Application.LoadLevel("Title");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
