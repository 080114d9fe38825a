/*
 * Spins a display model. While not paused, a touch dragged across an object tagged Draggable turns
 * this transform about world y by half the finger's x movement; with no such touch it turns at 9
 * degrees per second.
 */
using UnityEngine;

public class CarShowcase : MonoBehaviour {
	
	public bool gamePaused;
	
	// Use this for initialization
	void Start() {
		gamePaused =false;

		
	}
	
	// Update is called once per frame
	
	void Update () {
		if (!gamePaused) {
			RaycastHit hit;
	        if (Input.touchCount == 1 && Physics.Raycast(Camera.main.ScreenPointToRay(Input.touches[0].position), out hit) && hit.collider.gameObject.tag == "Draggable") {
	          Touch touch = Input.touches[0];
	            if (touch.phase == TouchPhase.Moved) {
	                transform.Rotate(0, -touch.deltaPosition.x * 0.5f, 0, Space.World);
	            }
	        }
	        else {
	          transform.Rotate(0, 9f * Time.deltaTime, 0);
	        }
		}
	}
}
