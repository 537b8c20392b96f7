using UnityEngine;

/// <summary>
/// Pushes this bird away when it is hit by an object tagged Bomb, and counts it once into
/// GamePlayController.instance.diedBirds.
/// </summary>
public class BirdCollisionScript : MonoBehaviour {
    Vector3 oldVel;
    public float explosionStrength = 10f;
    bool isDied;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void FixedUpdate()
    {
        //save this for the next frame
       oldVel = gameObject.GetComponent<Rigidbody2D>().velocity;
    }

    void OnCollisionEnter2D(Collision2D c)
    {
        if (c.gameObject.tag == "Bomb")
        {
            // The push has magnitude explosionStrength, whatever the bomb's speed, and points
            // from the bomb to this bird, so a bomb at rest pushes too.
            Vector3 dir = (transform.position - c.gameObject.transform.position).normalized * explosionStrength;
            gameObject.GetComponent<Rigidbody2D>().AddForce(dir);
            if (!isDied)
            {
                isDied = true;
                GamePlayController.instance.diedBirds++;
            }
        }
    }
}
