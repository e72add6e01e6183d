/*
 * Asks native iOS code, through an internal DllImport, whether a URL can be opened, and returns
 * its answer.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class IOSApplication {
	
    [DllImport("__Internal")]
    private static extern bool canOpenURL(string url);
	
	public static bool CanOpenURL (string url)
	{			
		return canOpenURL(url);
	}
}
