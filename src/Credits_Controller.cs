/*
 * Moves this object from startPosition to endPosition at scrollSpeed units per second, then
 * restarts the timer once it reaches endPosition's height, so the scroll repeats.
 */
using UnityEngine;

public class Credits_Controller : MonoBehaviour {

	public Transform startPosition;
	public Transform endPosition;

	public float scrollSpeed;
	private float startTime;
	private float journeyLength;

	void Start () {
		startTime = Time.time;
  		journeyLength = Vector3.Distance(startPosition.position, endPosition.position);
	}
	
	// Update is called once per frame
	void Update () {
		float distCovered = (Time.time - startTime) * scrollSpeed;
    	// Lerp clamps this fraction to 1, so once the distance is covered the object sits exactly
    	// at endPosition and the height check below resets the timer.
    	float fracJourney = distCovered / journeyLength;
    	transform.position = Vector3.Lerp(startPosition.position, endPosition.position, fracJourney);

		if(transform.position.y >= endPosition.position.y) {
			startTime = Time.time;
		}
	}
}
