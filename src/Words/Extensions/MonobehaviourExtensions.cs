/*
 * Lets a MonoBehaviour run an action after a delay: WaitSeconds stores the delay and behaviour,
 * and Then starts a coroutine on that behaviour that waits and then invokes the action.
 */
using System;
using System.Collections;
using UnityEngine;
using Words;

namespace Words.Extensions
{
	public static class MonobehaviourExtensions
	{
		public static WaitContainer WaitSeconds( this MonoBehaviour behaviour, float delay)
		{
			return new WaitContainer() { Delay = delay, Behaviour = behaviour};
		}
	}

	public class WaitContainer
	{
		public float Delay;
		public MonoBehaviour Behaviour;
		
		public void Then(Action whatToDo)
		{
			Behaviour.StartCoroutine(WaitThenProceed(Delay, whatToDo));
		}

		private IEnumerator WaitThenProceed(float Delay, Action whatToDo)
		{
			yield return new WaitForSeconds(Delay);
			whatToDo();
		}
	}
}
