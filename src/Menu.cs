using UnityEngine;

public class Menu : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	    // Exact comparison, so only a fully deflected axis at 1 or -1 logs anything.
	    if (Input.GetAxis("Vertical_0") == 1) {
			Debug.Log("UP");
		} else if(Input.GetAxis("Vertical_0") == -1) {
			Debug.Log("DOWN");
		}
	
	}
}
