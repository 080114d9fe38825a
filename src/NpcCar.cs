/*
 * Moves a traffic car along its local negative z at a speed drawn once between minSpeed and
 * maxSpeed, holds still while RoadManager's static pause flag is set, and changes that speed on
 * collisions.
 */
using System;
using UnityEngine;
using EZ_Pooling;
public class NpcCar : MonoBehaviour {
	
	public float carSpeed;
	public float minSpeed = 5f;
	public float maxSpeed = 8f;
	
	// Use this for initialization
	void Start () {
		carSpeed = UnityEngine.Random.Range(minSpeed, maxSpeed);
	}
	
	
	
	// Update is called once per frame
	void Update () {
		if (!RoadManager.gameIsPaused) {
			transform.Translate (0, 0, -carSpeed * Time.deltaTime);
		}
	}

    void OnCollisionEnter(Collision collision)
    {
        GameObject obj = collision.gameObject;
        if (obj.CompareTag("npc_car")) {
			Transform carPos = obj.GetComponent<Transform>();
            // When the other car is level or ahead in world z, this one follows 1 unit slower (6.5
            // gives 5.5), or stops if that car has stopped.
            if (carPos.position.z >= transform.position.z && obj.tag == "npc_car")
            {
				if(obj.GetComponent<NpcCar>().carSpeed == 0f) {
					carSpeed = 0f;
				}else 
				carSpeed = obj.GetComponent<NpcCar>().carSpeed - 1f;
            }
        }
		// Hitting the player or a heavy or light prop stops the car. A pedestrian is flattened and
		// frozen, but the car keeps moving.
		if (obj.CompareTag("hero")) {
			//hero stops
			carSpeed = 0f;
		}
        if (obj.CompareTag("people")){
            obj.GetComponent<Transform>().localScale = new Vector3(1f, 0.1f, 1f);
            obj.GetComponent<People>().manSpeed = 0f;
            obj.GetComponent<Animator>().enabled = false;
			obj.GetComponent<CapsuleCollider>().enabled = false;
        }
		if (obj.CompareTag ("staticHeavy")) {
			carSpeed = 0f;
		}
		if (obj.CompareTag("staticLight")) {
			carSpeed = 0f;
		}
    }
}
