/*
 * Writes an alert's title and message to the Unity console, separated by a colon.
 */
using UnityEngine;
using Models;
using System;

namespace Words.Commands
{
	public class ShowNativeAlert : MonoBehaviour
	{
		private Action<string> _onClose;

		public void Execute(AlertData alert)
		{
            Debug.Log(alert.Title + ":" + alert.Message);
		}
	}
}
