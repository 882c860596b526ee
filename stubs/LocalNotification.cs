// Stand-in for the device's local notification scheduler: keeps and prints the reminders it is given.
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
    public static readonly List<(int id, int seconds, string text)> scheduled = new List<(int, int, string)>();

    public static void SendNotification(int id, int seconds, string text)
    {
        scheduled.Add((id, seconds, text));
        Debug.Log("reminder " + id + " in " + seconds + " s: " + text);
    }

    public static void CancelAll() => scheduled.Clear();
}
