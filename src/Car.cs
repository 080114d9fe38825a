/*
 * Drives the player's car each frame: the accelerator and brake flags change carSpeed, tilt,
 * gamepad or touch input steers it, and the transform moves along its local negative z axis, while
 * the RoadManager reference handles scoring, the high-speed indicator and game over. Collisions
 * fall into four kinds: bumps from lower z, which score points; crashes, which break the car and
 * end the game; pedestrian hits, which cost points and spawn pooled blood; and pushes on roadside
 * props. Engine and effect sounds play through two AudioSources picked by index. reset clears
 * carBroken along with speed, pose and sound state, so a new run after a crash depends on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using EZ_Pooling;
public class Car : MonoBehaviour {
	
	private float minSpeed;
	public float carSpeed = 1f;
	public float rotateSpeed = 1f;
	public float speed;
	public float maxSpeed = 40f;
	public float maxRotate = 17.5f;
	
	private Vector3 lastPosition = Vector3.zero;
	
	public bool accPressed;
	public bool brakePressed;
	
	public bool carBroken;
	
	public bool gamePadFound;
	/// <summary>
	/// Steering reads only the two exact names checked in Update; when both are present the
	/// remote's axis wins because it is read second.
	/// </summary>
	public List<string> allGamePads = new List<string>();
	
	public RoadManager controller;
	
	public bool gameEnabled;
	
	/// <summary>
	/// Filled in Start. Index 0 plays one-shot effects and index 1 loops the engine, so the object
	/// needs at least two AudioSources.
	/// </summary>
	private AudioSource[] audios;

	public Transform bloodTexture;
	
	public float nextSpawn;

    /// <summary>
    /// Name of the engine clip on audios[1]. engineTypeNext holds the tier chosen from speed, and
    /// the clip is reloaded only when the two differ.
    /// </summary>
    private string engineType = "engine";
    private string engineTypeNext = "engine";

    public float distanceTraveled;

    /// <summary>
    /// Shared by every Car and cleared before each raycast, so pointIsOverUI doesn't allocate a new
    /// list per call.
    /// </summary>
    private static List<RaycastResult> tempRaycastResults = new List<RaycastResult>();
	
	// Use this for initialization
	void Start () {
		carBroken = false;
		audios = GetComponents<AudioSource>();
	}

    // Update is called once per frame
    void Update() {
        if (!RoadManager.gameIsPaused) {
            if (gameEnabled) {
                if (!carBroken) {

                    #region ACCELERATE
                    if (accPressed) {
                        if (carSpeed < maxSpeed) {
                            // The check comes before the add, so carSpeed can pass maxSpeed by one
                            // frame's step, e.g. 39.9 + 7 × 0.02 = 40.04.
                            carSpeed += 7f * Time.deltaTime;
                        }
                    } else {
						// speed is last frame's rounded carSpeed, so coasting bleeds 1 unit per
						// second only while carSpeed is at least 15.5; below that the car holds
						// its pace with the accelerator released.
						if(speed>15f){
							carSpeed -= 1f * Time.deltaTime;
							controller.hideHighspeed();
						}
                    }
                    #endregion
                    #region BRAKING
                    if (brakePressed) {
                        if (carSpeed > 0) {
                            // Brakes at 20 units per second and clamps at 0, so braking never
                            // sends the car backwards.
                            carSpeed = Mathf.Max(0f, carSpeed - 20f * Time.deltaTime);
                        }
                    }
                    #endregion

                    #region NORMAL_GAME_INPUTS
                    // Positive direction moves the car toward local +x; in touch mode a left-half
                    // touch gives 0.9 and a right-half touch gives -0.9.
                    float direction = 0f;
                    if (GameModel.controlMode == 0) {
                        if (!gamePadFound) {
                            // The tilt value is negated, the same sign flip used on the gamepad
                            // axes below.
                            direction = Input.acceleration.x * -1f;
                        } else {
                            if (allGamePads.Contains("Amazon Fire Game Controller")) {
                                direction = Input.GetAxis("Horizontal") * -1f;
                            }
                            if (allGamePads.Contains("Amazon Fire TV Remote")) {
                                direction = Input.GetAxis("X-Pad") * -1f;
                            }
                        }
                        // Steering is cut off below 3, and the sideways rate rises in steps: 5
                        // under 10, 10 under 20, otherwise maxRotate. For example, carSpeed 12
                        // gives rotateSpeed 10.
                        if (carSpeed < 3f) {
                            direction = 0f;
                        } else if (carSpeed < 10f) {
                            rotateSpeed = 5f;
                        } else if (carSpeed < 20f) {
                            rotateSpeed = 10f;
                        } else {
                            rotateSpeed = maxRotate;
                        }
                    } else if (Input.touchCount >= 1) {
                        #region TOUCH
                        Touch touch = Input.touches[0];
                        // Only the first touch is read, and it is ignored when it lands on any UI
                        // raycast target. rotateSpeed isn't updated in this mode, so it keeps its
                        // last value.
                        if (pointIsOverUI(touch.position.x, touch.position.y) == false) {
                            if (touch.position.x >= 0 && touch.position.x < Screen.width / 2) {
                                direction = 0.9f;
                            } else if (touch.position.x >= Screen.width / 2 && touch.position.x <= Screen.width) {
                                direction = -0.9f;
                            }
                        }
                        #endregion
                    }
                    // Sideways and forward movement happen in one local-space Translate: with
                    // direction 1, rotateSpeed 17.5 and a 0.02 s frame, the car slides 0.35 units
                    // sideways.
                    transform.Translate(((direction) * rotateSpeed * Time.deltaTime), 0, -carSpeed * Time.deltaTime);
                    #endregion
                }
            } else {
                // When the game isn't enabled, the car keeps rolling straight at its current
                // carSpeed. A broken car in a running game isn't moved at all, because the block
                // above is skipped.
                transform.Translate(((0) * rotateSpeed * Time.deltaTime), 0, -carSpeed * Time.deltaTime);
            }
            // This is the raw local z coordinate, not a summed path length.
            distanceTraveled = transform.localPosition.z;
            // Whole-number copy, e.g. 15.6 becomes 16; the coasting check and collision scoring
            // read this instead of carSpeed.
            speed = Mathf.RoundToInt(carSpeed);
            // Runs every frame while accelerating, so the engine clip follows the speed tiers and
            // restarts if it stopped.
            if (carSpeed > 0 && accPressed) {
                checkAccSpeed();
            }

            // Keeps the engine loop silent after a crash, even if another call restarted it.
            if (carBroken == true) {
                if (audios[1].isPlaying) {
                    audios[1].Stop();
                }
            }
        }
    }
	/// <summary>
	/// Returns true when any EventSystem raycaster reports a hit at the screen point;
	/// EventSystem.current must exist.
	/// </summary>
	public bool pointIsOverUI (float x,float y)
	{
		PointerEventData eventPosition = new PointerEventData(EventSystem.current);
		eventPosition.position = new Vector2(x, y);
		
		tempRaycastResults.Clear();
		EventSystem.current.RaycastAll(eventPosition, tempRaycastResults);
		
		return tempRaycastResults.Count > 0;
	}
	
	void OnCollisionEnter(Collision collision) {
        GameObject obj = collision.gameObject;
        #region CAR_COLLISION
        if (obj.CompareTag ("npc_car") || obj.CompareTag("staticCar")) {
			
			if (carBroken == false) {	
				// A contact point at lower world z than the car's centre counts as a bump: the
				// other car is stopped, and if speed is 10 or more the player gains 100 points and
				// a floating label.
				if (collision.contacts[0].point.z < transform.position.z) {
                    if (obj.GetComponent<NpcCar>() != null)
                        obj.GetComponent<NpcCar>().carSpeed = 0f;
                    if (speed >= 10f) {
						this.gameObject.AddComponent<SimpleScore> ();
						controller.totalScore += 100f;
					}
					if(PlayerPrefs.GetInt("soundEnabled", 1) == 1) {
						audios [0].clip = Resources.Load ("Sounds/beep") as AudioClip;
						audios [0].loop = false;
						audios [0].Play ();
					}
				} else {
                    // Any other contact wrecks the car: it yaws 20 degrees, stops, and drops smoke
                    // just ahead of its centre.
                    carBroken = true;

                    if (obj.GetComponent<NpcCar>() != null)
                        obj.GetComponent<NpcCar>().carSpeed = 0f;


                    transform.Rotate(new Vector3(0f, -20f, 0f));

					carSpeed = 0f;
					// Tagged particle so removeParticles clears it. The z offset is the collider
					// depth divided by 2.2, so a depth of 4.4 puts the smoke 2 units ahead.
					GameObject whiteSmoke = Instantiate(Resources.Load("Smoke/WhiteSmoke")) as GameObject;
                    whiteSmoke.tag = "particle";
					whiteSmoke.transform.position = new Vector3(GetComponent<Transform>().position.x, 
						GetComponent<Transform>().position.y, 
						GetComponent<Transform>().position.z + GetComponent<Collider>().bounds.size.z/2.2f);
					whiteSmoke.transform.Rotate(new Vector3(0f, -20f, 0f));
					if(PlayerPrefs.GetInt("soundEnabled", 1) == 1) {
						audios [0].clip = Resources.Load ("Sounds/crash") as AudioClip;
						audios [0].loop = false;
						audios [0].Play ();
					}
					controller.hideHighspeed ();
					
					controller.gameOver ();
				}
			}
		}
        #endregion
        #region COLLIDE_WITH_PEOPLE
        if (obj.CompareTag("people") || obj.CompareTag("staticHuman")) {
			// Flattens the pedestrian and turns off its Animator and collider, so the same body
			// can't be hit again.
			obj.GetComponent<Transform>().localScale = new Vector3(1f,0.1f,1f);
			obj.GetComponent<People>().manSpeed = 0f;
			obj.GetComponent<People>().despawned = true;
			obj.GetComponent<Animator>().enabled = false;
			obj.GetComponent<CapsuleCollider>().enabled = false;
			// Blood appears a full collider depth ahead in z, comes from the EZ_Pooling pool, and
			// goes back through destroyBlood after 3 seconds.
			Vector3 bloodPosition = new Vector3(GetComponent<Transform>().position.x, 
				GetComponent<Transform>().position.y,
				GetComponent<Transform>().position.z + GetComponent<Collider>().bounds.size.z);
			Transform blood = EZ_PoolManager.Spawn(bloodTexture, bloodPosition, Quaternion.identity);
			
			// The penalty clamps at zero: 250 becomes 150, 60 becomes 0.
			if(controller.totalScore-100f>=0)
				controller.totalScore -= 100f;
			else controller.totalScore = 0f;
			
			// The score label is refreshed directly here, showing the score cut to an integer.
			controller.score.GetComponent<UnityEngine.UI.Text>().text = string.Empty+(int)controller.totalScore;
			obj.GetComponent<People>().playKill();
			StartCoroutine(destroyBlood(blood));
			gameObject.AddComponent<SimpleDamage> ();
        }
        #endregion

        #region HEAVY_OBJECTS_KILL
        if (obj.CompareTag ("staticLight")) {
			// Pushes a light prop further along its current direction of motion; a prop at rest
			// has a zero normalized velocity and gets no push.
			Vector3 force = obj.GetComponent<Rigidbody>().velocity.normalized*0.35f;
			obj.GetComponent<Rigidbody>().AddForce(force,ForceMode.Acceleration);
		}
		
		if(obj.CompareTag ("staticHeavy")) {
			
			// Tips a heavy prop over by setting an 89 degree pitch outright.
			obj.GetComponent<Transform>().rotation = Quaternion.Euler(new Vector3 (89f,0f,0f));
        }
		#endregion
	}

    IEnumerator destroyBlood(Transform blood) {
		yield return new WaitForSeconds (3f);
		
		// Unity's null check skips the despawn if the blood object was destroyed during the wait.
		if(blood!=null) {
			EZ_PoolManager.Despawn(blood);
		}
	}

    public void removeParticles() {
        // Destroys every object tagged particle in the scene, not only this car's smoke.
        GameObject[] killThem = GameObject.FindGameObjectsWithTag("particle");
        foreach (GameObject kill in killThem) {
            Destroy(kill.gameObject);
        }
    }
	public void reset () {
		engineType = "engine";
		engineTypeNext = "engine";
		removeParticles ();
		GetComponent<Transform>().rotation = Quaternion.Euler(0,180f,0);
		GetComponent<Transform> ().position = new Vector3 (0.31f, -17.38198f, 3f);
		carBroken = false;
		// Runs restart at 15, which rounds to a speed just under the level where releasing the
		// accelerator slows the car.
		carSpeed = 15f;
		accPressed = false;
		brakePressed = false;
        // The engine is muted here; checkSpeed restores 0.18 once the accelerator is pressed.
        audios[1].volume = 0f;
	}

    public void playCountdown() {
        // soundEnabled defaults to 1, so sound plays when the key was never saved.
        if (PlayerPrefs.GetInt("soundEnabled", 1) == 1) {
            audios[0].clip = Resources.Load("Sounds/countdown") as AudioClip;
            audios[0].volume = 1f;
            audios[0].loop = false;
            audios[0].Play();
        }
    }
    public void playBrakes() {
        if (PlayerPrefs.GetInt("soundEnabled", 1) == 1) {
            audios[0].clip = Resources.Load("Sounds/brakes") as AudioClip;
            audios[0].volume = 1f;
            audios[0].loop = false;
            audios[0].Play();
        }
    }
    public void playAccell() {
        checkAccSpeed();
    }
    public void checkAccSpeed() {
        // Does nothing while sound is off or the RoadManager's game isn't enabled.
        if (PlayerPrefs.GetInt("soundEnabled", 1) == 1 && controller.gameEnabled) {
            // Picks a tier: 32 gives engine5 and 12 gives engine3. A speed above 20 and below 25
            // matches no branch, so the previous choice stays.
            if (carSpeed >= 35f)
                engineTypeNext = "engine6";
            else if (carSpeed >= 30f)
                engineTypeNext = "engine5";
            else if (carSpeed >= 25f)
                engineTypeNext = "engine4";
            else if (carSpeed <= 20f)
                engineTypeNext = "engine3";
            else if (carSpeed <= 15f)
                engineTypeNext = "engine2";
            else if (carSpeed < 10f)
                engineTypeNext = "engine1";

            // Reloading only on a tier change or a stopped loop keeps the clip from restarting
            // every frame.
            if (engineTypeNext != engineType) {
                engineType = engineTypeNext;
                audios[1].clip = Resources.Load("Sounds/" + engineType) as AudioClip; audios[1].loop = true; audios[1].volume = 0.18f; audios[1].Play();
            } else if (!audios[1].isPlaying) {
                audios[1].clip = Resources.Load("Sounds/" + engineType) as AudioClip; audios[1].loop = true; audios[1].volume = 0.18f; audios[1].Play();
            }
        }
    }
    public void stopAccell() {
        // Stops the engine loop; checkAccSpeed or checkSpeed start it again.
        audios[1].loop = false; audios[1].Stop();
    }
    public void startEngine() {
        checkSpeed();
    }
    public void checkSpeed() {
        // Braking silences the engine. Accelerating starts the current clip if it is silent, or
        // unmutes it after reset.
        if (brakePressed && audios[1].isPlaying) {
            audios[1].Stop();
        } else if(accPressed && !audios[1].isPlaying) {
            audios[1].clip = Resources.Load("Sounds/"+engineType) as AudioClip; 
            audios[1].loop = true;
            audios[1].volume = 0.18f;
            audios[1].Play();
        }
        else if (audios[1].volume == 0f && accPressed) {
            audios[1].volume = 0.18f;
        }
        // Only engineTypeNext changes here, so the new clip loads on the next checkAccSpeed.
        if (carSpeed >= 35f)
            engineTypeNext = "engine6";
        else if (carSpeed >= 30f)
            engineTypeNext = "engine5";
        else if (carSpeed >= 25f)
            engineTypeNext = "engine4";
        else if (carSpeed <= 20f)
            engineTypeNext = "engine3";
        else if (carSpeed <= 15f)
            engineTypeNext = "engine2";
        else if (carSpeed < 10f)
            engineTypeNext = "engine1";
    }
}
