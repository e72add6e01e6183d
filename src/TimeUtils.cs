/*
 * Gives a coroutine step that waits the given number of seconds.
 */
using UnityEngine;
using System.Collections;

public static class TimeUtils {

	public static IEnumerator Wait(float seconds) {
		yield return new WaitForSeconds(seconds);
	}
}
