/*
 * Physics die that is thrown, lands and reports its top face. RollDice launches it with a random
 * force, orientation and spin, and sets onAir. While airborne, LateUpdate spins it by hand. Once
 * OnCollisionEnter has counted a hit on "WallBottom", LateUpdate makes the die heavy, swaps its
 * physics material and switches the walls off 0.4 s later. When the landed die stops moving, Check
 * waits for a stable, readable face from GetUpSide and passes it to callWhenGettingSpot.
 */
using System;
using System.Collections;
using UnityEngine;

public class Dice : MonoBehaviour
{
	/// <summary>
	/// Index 0 is used while the die is thrown; index 1 is used at rest and after landing.
	/// </summary>
	public PhysicMaterial[] physicMaterials;
	public Collider[] walls;

	public bool onAir;
	public int index;
	public int hitCount;

    public AudioClip diceIntroSound;
    public AudioClip diceRollSound;
    public AudioClip diceFallSound;

    /// <summary>
    /// Applied through Physics.gravity, which is global and so affects every rigidbody in the
    /// scene.
    /// </summary>
    private float gravity = -80f;
    private float addForceCount = 2500f;
    private Vector3 rotateTo;
    private float randomSpin = 800f;//운빨
	Vector3 lastPosition;
	Quaternion lastRotation;
	public Action<int> callWhenGettingSpot;






	void Start()
	{
        AudioController._instance.Play(AudioClipType.DimeShow, AudioType.Effect, 0f, true, 1f);

        onAir = false;
		gameObject.rigidbody.collider.material = physicMaterials[1];
	}


	void LateUpdate()
	{
        // Set every frame, so any other change to the global gravity is overwritten.
        Physics.gravity = new Vector3(0f, gravity, 0f);

		if(onAir)
		{
			transform.Rotate(rotateTo, randomSpin * Time.deltaTime);

			if(hitCount > 0)
			{
				onAir = false;

                // A mass of 2000 marks a landed die. The stop check below needs at least 1500, and
                // Check lowers the mass to 1000 as it starts, so Check runs only once per landing.
                gameObject.rigidbody.mass = 2000f;
                gameObject.rigidbody.collider.material = physicMaterials[1];

                Invoke("WallOff", 0.4f);
			}	
		}
		else
		{
            if (CheckIsStop())
            {
                // Only a die that has landed, is below y -1.5 and has not moved since the last
                // frame gets read.
                if (gameObject.transform.localPosition.y < -1.5f && gameObject.rigidbody.mass >= 1500f)
                {
                    StartCoroutine("Check");
                }
            }
        }

        // Recorded after the checks, so CheckIsStop compares against the previous frame's
        // position.
        lastPosition = gameObject.transform.localPosition;
	}









	private IEnumerator Check()
	{
        //주사위가 정확하게 멈췄는지.

        gameObject.rigidbody.mass = 1000f;

        int lastSide = 0;
        // Repeats every 0.1 s until the die shows a face, has stopped, and shows the same face
        // before and after the wait. A die resting on an edge returns 0 and keeps the loop going.
        do
        {
            lastSide = GetUpSide();

            yield return new WaitForSeconds(0.1f);

        } while (GetUpSide() == 0 || !CheckIsStop() || lastSide != GetUpSide());

        if (callWhenGettingSpot != null) callWhenGettingSpot(GetUpSide());
    }



	private bool CheckIsStop()
	{
        // Unity's Vector3 equality allows a tiny tolerance, so near-still jitter counts as
        // stopped.
        return lastPosition == gameObject.transform.localPosition;
	}






    public IEnumerator RollDice()
    {      
        AudioController._instance.Play(AudioClipType.DimeFly, AudioType.Effect, 0f, true, 1f);

        // A roll while the die is airborne only plays the sound.
        if (!onAir)
        {
            onAir = true;
            hitCount = 0;

            gameObject.transform.rotation = Quaternion.LookRotation(UnityEngine.Random.onUnitSphere);
            gameObject.rigidbody.mass = 3f;
            // The horizontal parts are (0..40 - 20) / 50, ranging from -0.4 to 0.4, against an
            // upward 1.5, all scaled by 2500; a draw of 30 gives an x force of 500.
            gameObject.rigidbody.AddForce(new Vector3((UnityEngine.Random.Range(0, 41) - 20) / 50f, 1.5f, (UnityEngine.Random.Range(0, 41) - 20) / 50f) * addForceCount);
            gameObject.rigidbody.collider.material = physicMaterials[0];
            rotateTo = UnityEngine.Random.onUnitSphere;

            yield return new WaitForSeconds(0.5f);
        }
    }








    private void OnCollisionEnter(Collision collision)
	{
		// Only hits while airborne matter; LateUpdate ends the flight as soon as hitCount is above
		// 0.
		if(!onAir) return;

		if(collision.gameObject.name == "WallBottom")
		{
            AudioController._instance.Play(AudioClipType.DimeDrop, AudioType.Effect, 0f, true, 1f);

            hitCount++;
		}
	}

	private void WallOff()
	{
		foreach(Collider a in walls)
		{
			a.enabled = false;
		}
	}

    /// <summary>
    /// Returns the upward face when a local axis lies within about 8 degrees of world up (dot above
    /// 0.99), and 0 otherwise; local forward pointing up gives 2, and local up pointing down gives
    /// 6.
    /// </summary>
    private int GetUpSide()
    {
        float dotF = Vector3.Dot(transform.forward, Vector3.up);
        float dotR = Vector3.Dot(transform.right, Vector3.up);
        float dotU = Vector3.Dot(transform.up, Vector3.up);

        if (dotF > 0.99f) return 2;
        if (dotF < -0.99f) return 5;
        if (dotR > 0.99f) return 4;
        if (dotR < -0.99f) return 3;
        if (dotU > 0.99f) return 1;
        if (dotU < -0.99f) return 6;

        return 0;
    }
}
