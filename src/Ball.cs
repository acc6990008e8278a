/*
 * Moves a ball by physics forces. It gets a push to the right at start, then a fixed push away
 * from whichever tagged wall it hits.
 */
using UnityEngine;

public class Ball : MonoBehaviour {

    Rigidbody body;
    float forceX;
    float forceY;
    float forceZ;
    /// <summary>
    /// Shared by every Ball. Once it is set false, balls created later skip the start push.
    /// </summary>
    public static bool gameStartBall = true;


	// Use this for initialization
	void Start () 
	{
        body = transform.GetComponent<Rigidbody>();
        if (gameStartBall == true)
        {
            body.AddForce(new Vector3(1, 0, 0) * 100);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter(Collision collision)
    {
        forceX = 0;
        forceY = 0;
        forceZ = 0;
        if(collision.transform.tag == "leftWall")
        {
            forceX = 1;
        }
        else if (collision.transform.tag == "rightWall"){
            forceX = -1;
        }
        else if (collision.transform.tag == "downWall")
        {
            forceY = 1.5f;
        }
        else if (collision.transform.tag == "upWall")
        {
            forceY = -1.5f;
        }
        // Untagged hits leave a zero vector, so no force is added. Vertical kicks are 1.5 × 300 =
        // 450, and horizontal kicks are 300.
        body.AddForce(new Vector3(forceX,forceY,forceZ) * 300);
    }
}
