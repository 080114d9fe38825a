/*
 * Controls a walking pedestrian. Start adds a capsule collider, two AudioSources and the people
 * tag at runtime, and Update walks it along local +z and pauses its Animator together with the
 * game. Collisions with props, or a call to playKill, stop it. Car sets manSpeed and despawned on
 * impact and calls playKill, which plays one smash clip and one hurt clip through the two
 * AudioSources.
 */
using System;
using UnityEngine;

public class People : MonoBehaviour {
	public float manSpeed;
	public float minSpeed = 2f;
	public float maxSpeed = 4f;
	public bool despawned;
	public bool iAmAlive;

	// Use this for initialization
	void Start () {
		iAmAlive = true;
		// Walk speed starts at a fixed 2.5.
		manSpeed = 2.5f;
		gameObject.AddComponent<CapsuleCollider>();
		gameObject.AddComponent<AudioSource>();
		gameObject.AddComponent<AudioSource>();
		gameObject.GetComponent<CapsuleCollider>().center = new Vector3(0f, 1.5f, 0f);
		gameObject.GetComponent<CapsuleCollider>().radius = 0.68f;
		gameObject.GetComponent<CapsuleCollider>().height = 4f;
		gameObject.tag = "people";
        
		// Full height is restored, undoing the 0.1 y scale that a collision applies.
		gameObject.GetComponent<Transform>().localScale = new Vector3(1f,1f,1f);

	}
	
	void OnDestroy () {
		if (GetComponent<CapsuleCollider>() != null) {
			Destroy(GetComponent<CapsuleCollider>());
		}
		if (GetComponents<AudioSource> () != null) {
			GetComponents<AudioSource>()[0].volume = 0f;
			GetComponents<AudioSource>()[1].volume = 0f;
			Destroy(GetComponents<AudioSource> () [0]);
			Destroy(GetComponents<AudioSource> () [1]);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!RoadManager.gameIsPaused) {
			// Only living walkers that still move get their Animator back, so a killed or stopped
			// one stays frozen after a pause.
			if (!GetComponent<Animator> ().isActiveAndEnabled && iAmAlive && manSpeed > 0f) {
				GetComponent<Animator> ().enabled = true;
			}
			transform.Translate (0, 0, manSpeed * Time.deltaTime);
		} else if(GetComponent<Animator> ().isActiveAndEnabled) {
			GetComponent<Animator>().enabled = false;
		}
	}

    void OnCollisionEnter(Collision collision)
    {
        GameObject obj = collision.gameObject;
        // With manSpeed at 0, Update no longer turns the Animator back on.
        if (obj.CompareTag("staticHeavy") || obj.CompareTag("staticLight"))
        {
            manSpeed = 0f;
			GetComponent<Animator>().enabled = false;
        }
    }
	public void playKill () {
		iAmAlive = false;
		// Integer Random.Range excludes the upper bound, so smash1 to smash5 and hurt1 to hurt3
		// are chosen.
		int index = UnityEngine.Random.Range (1, 6);
		int index2 = UnityEngine.Random.Range (1, 4);
		if (PlayerPrefs.GetInt ("soundEnabled", 1) == 1) {
			AudioSource[] sounds = GetComponents<AudioSource> ();
			sounds [0].clip = Resources.Load ("Sounds/smash" + index) as AudioClip;
			sounds [1].clip = Resources.Load ("Sounds/hurt" + index2) as AudioClip;
			sounds [0].Play ();
			sounds [1].Play ();
		}
	}
}
