/*
 * Scrolls the attached UI Scrollbar down from 1 by scrollSpeed per second, jumping back to 1 when
 * the next value would reach 0, so the scroll loops.
 */
using UnityEngine;

public class AutoScrolling_Controller : MonoBehaviour {

	private UnityEngine.UI.Scrollbar scrollbar;
	public float scrollSpeed;
	private float newScrollValue;

	void Awake () {
		scrollbar = GetComponent<UnityEngine.UI.Scrollbar>();
		scrollbar.value = 1f;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		newScrollValue = scrollbar.value - scrollSpeed * Time.deltaTime;

		if(newScrollValue <= 0.0f) {
			scrollbar.value = 1f;
		}else {
			scrollbar.value = newScrollValue;
		}
	}
}
