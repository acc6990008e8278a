/*
 * Moves the player sideways from the horizontal axis. On fire, it casts a ray upward and splits a
 * hit ball into two half-size balls pushed apart.
 */
using UnityEngine;

public class Player : MonoBehaviour {

    public GameObject ballPrefab;

    float speed = 5.0f;
    Vector3 move;

    Ray ray;
    RaycastHit hit;

    Vector3 hitBallScaleSize;
    Vector3 hitBallPosition;


    // Use this for initialization
    void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
        // Only x changes. Scaling by deltaTime keeps the speed frame-rate independent: a full axis
        // gives 5 units per second.
        move = new Vector3(Input.GetAxis("Horizontal"), 0, 0);
        transform.position += move * speed * Time.deltaTime;
	}

    public void OnFirePressed()
    {
        // Only the first collider the ray hits is checked, so anything that is not a ball in front
        // of one blocks the shot.
        ray = new Ray(transform.position, transform.up);
        if (Physics.Raycast(ray, out hit))
        {
            if(hit.transform.tag == "ball")
            {
                hitBallScaleSize = hit.transform.localScale;
                hitBallPosition = hit.transform.position;
                Destroy(hit.transform.gameObject);
                // Cleared before spawning, so the new Ball scripts skip their own start push and
                // keep only the opposing forces given below.
                Ball.gameStartBall = false;
                for (int i = 0; i < 2; i++)
                {
                    GameObject createdBall = Instantiate(ballPrefab, hitBallPosition, Quaternion.identity);
                    // Each split halves the scale: 1 becomes 0.5, then 0.25.
                    createdBall.transform.localScale = hitBallScaleSize / 2;
                    if (i == 0)
                    {
                        createdBall.transform.position = new Vector3(createdBall.transform.position.x + 0.5f, createdBall.transform.position.y, createdBall.transform.position.z);
                        createdBall.GetComponent<Rigidbody>().AddForce(new Vector3(1, 0, 0) * 100);
                    }
                    else
                    {
                        createdBall.transform.position = new Vector3(createdBall.transform.position.x - 0.5f, createdBall.transform.position.y, createdBall.transform.position.z);
                        createdBall.GetComponent<Rigidbody>().AddForce(new Vector3(-1, 0, 0) * 100);
                    }
                }
            }
        }
    }


}
