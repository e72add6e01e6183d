/*
 * A lazily made single instance that passes events, revenue and errors straight to
 * Amplitude.Instance. TrackError sends an Error event whose Category, Title and Details properties
 * carry its three strings.
 */
using System.Collections.Generic;

/// <summary>
/// Hands every tracked event, revenue and error to Amplitude.
/// </summary>
public class TrackingService
{
	private static TrackingService _instance;

	/// <summary>
	/// Private, so Instance is the only way to get one; it is made on first access and kept.
	/// </summary>
	private TrackingService()
	{
	}

	public static TrackingService Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new TrackingService();
			}
			return _instance;
		}
	}

	public void Send(string eventName)
	{
		Amplitude.Instance.logEvent(eventName);
	}

	public void Send(string eventName, Dictionary<string, object> properties)
	{
		Amplitude.Instance.logEvent(eventName, properties);
	}

	public void LogRevenue(string productId, int quantity, double price, string receipt, string signature)
	{
		Amplitude.Instance.logRevenue(productId, quantity, price, receipt, signature);
	}

	public void TrackError(string category, string title, string details)
	{
		Send("Error", new Dictionary<string, object>() {
			{ "Category", category },
			{ "Title", title },
			{ "Details", details }
		});
	}
}
