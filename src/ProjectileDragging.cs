using UnityEngine;
using System.Collections;

/// <summary>
/// The catapult's Ball. It is dragged within maxStretch of its rest point with the bands following it, and on
/// release it is thrown with a velocity from the pull. Each release counts a throw; the Ball then comes back to rest.
/// </summary>
public class ProjectileDragging : MonoBehaviour {

	public static ProjectileDragging instance;
	public int countThrow;
	public float maxStretch = 3f;
	public float power = 10f;
	public float resetDelay = 1f;
	public LineRenderer catapultLineFront;
	public LineRenderer catapultLineBack;

	Rigidbody2D ballBody;
	Vector3 restPosition;
	bool clickedOn;

	// Set here rather than in Start: GamePlayController hides the catapult before it starts, and calls SetUpLine
	// before it shows it again.
	void Awake ()
	{
		instance = this;
		ballBody = GetComponent<Rigidbody2D> ();
		restPosition = transform.position;
	}

	void Update ()
	{
		if (clickedOn) {
			Dragging ();
		}
	}

	public void SetUpLine ()
	{
		catapultLineFront.SetPosition (0, catapultLineFront.transform.position);
		catapultLineBack.SetPosition (0, catapultLineBack.transform.position);
		UpdateLine ();
	}

	void UpdateLine ()
	{
		catapultLineFront.SetPosition (1, transform.position);
		catapultLineBack.SetPosition (1, transform.position);
	}

	void OnMouseDown ()
	{
		clickedOn = true;
	}

	void OnMouseUp ()
	{
		clickedOn = false;
		ballBody.isKinematic = false;
		ballBody.velocity = (restPosition - transform.position) * power;
		countThrow++;
		StartCoroutine (ResetBall ());
	}

	void Dragging ()
	{
		Vector3 pull = Camera.main.ScreenToWorldPoint (Input.mousePosition) - restPosition;
		pull.z = 0;
		if (pull.magnitude > maxStretch) {
			pull = pull.normalized * maxStretch;
		}
		transform.position = restPosition + pull;
		UpdateLine ();
	}

	IEnumerator ResetBall ()
	{
		yield return StartCoroutine (CoroutineUtil.WaitForRealSecond (resetDelay));
		ballBody.isKinematic = true;
		ballBody.velocity = Vector2.zero;
		transform.position = restPosition;
		UpdateLine ();
	}
}
