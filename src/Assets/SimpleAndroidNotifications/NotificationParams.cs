using UnityEngine;
using System;

namespace Assets.SimpleAndroidNotifications
{
	public class NotificationParams
	{
		public int Id;
		public TimeSpan Delay;
		public string Title;
		public string Message;
		public string Ticker;
		/// <summary>
		/// Sound, vibration and light are on by default unless set false.
		/// </summary>
		public bool Sound = true;
		public bool Vibrate = true;
		public bool Light = true;
		public NotificationIcon SmallIcon;
		public Color SmallIconColor;
		public string LargeIcon;
	}
}
