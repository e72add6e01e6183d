/*
 * Static wrappers that pass a URL string to two native functions linked into the iOS player binary
 * through the internal DllImport entry point.
 */
using UnityEngine;
using System.Runtime.InteropServices;
namespace Bridges
{
public class IOSFacebookAPI 
{
    [DllImport("__Internal")]
    private static extern void showMessageDialog(string url);
   
    [DllImport("__Internal")]
    private static extern void showFacebookDialog(string url);
	
	public static void ShowMessageDialog(string url)
	{
		showMessageDialog(url);
	}
	
	public static void ShowFacebookDialog (string url)
	{
		showFacebookDialog(url);
	}
}
}
