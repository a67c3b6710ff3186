using UnityEngine;

/// <summary>
/// This class has no behaviour; attaching it changes nothing at runtime.
/// </summary>
public class MainMenuArrow_Controller : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
