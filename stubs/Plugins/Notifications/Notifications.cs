// Stand-in for the device's local-notification plug-in (Notifications). Written from the
// scripts' calls. There is no device to notify: it keeps the scheduled notifications by id
// (date, title, message, sound), and clearing one removes it.
using System;
using System.Collections.Generic;

public static class Notifications
{
	static readonly Dictionary<string, Tuple<DateTime, string, string, string>> s_scheduled = new Dictionary<string, Tuple<DateTime, string, string, string>>();

	public static void RegistLocal(DateTime date, string id, string title, string message, string sound)
	{
		s_scheduled[id] = Tuple.Create(date, title, message, sound);
	}

	public static void ClearNotification(string id) { s_scheduled.Remove(id); }
}
