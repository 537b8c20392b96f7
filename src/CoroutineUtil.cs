using UnityEngine;
using System.Collections;

/// <summary>
/// Waits in real seconds, so that the wait also ends while Time.timeScale is 0.
/// </summary>
public static class CoroutineUtil {

	public static IEnumerator WaitForRealSecond (float time)
	{
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + time) {
			yield return null;
		}
	}
}
