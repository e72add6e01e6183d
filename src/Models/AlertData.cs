/*
 * Carries an alert's title, message, two button labels and close callback.
 */
using System;

namespace Models
{
	public class AlertData
	{
		public string Title;
		public string Message;
		public string OkButton;
		public string CancelButton;
		public Action<string> OnAlertClosed;
	}
}
