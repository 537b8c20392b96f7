/*
 * Moves this object along x to follow the projectile, clamped between farLeft and farRight. y and
 * z stay unchanged.
 */
using UnityEngine;

public class ProjectileFollow : MonoBehaviour
{
	public Transform projectile;
	
	public Transform farLeft;
	public Transform farRight;

	void Update () 
	{
        var targetPosition = transform.position;
		targetPosition.x = projectile.position.x;
        targetPosition.x = Mathf.Clamp(targetPosition.x, farLeft.position.x, farRight.position.x);
		transform.position = targetPosition;
	}
}
