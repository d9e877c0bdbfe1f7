/*
 * Clock helpers count seconds since 1 January of the current year on the local clock and format
 * such counts as hh:mm:ss; two AudioSource extensions stop a clip, with PlayClip then playing it
 * again.
 */
using System;
using UnityEngine;

public static class ExtensionMethods
{
    /// <summary>Seconds since the start of the current year.</summary>
    public static int TimeCurrent()
    {
        DateTime now = DateTime.Now;
        return (int)(now - new DateTime(now.Year, 1, 1)).TotalSeconds;
    }

    public static int TimeStarmission()
    {
        return TimeCurrent();
    }

    /// <summary>Seconds as "hh:mm:ss".</summary>
    public static string Tostring(int seconds)
    {
        // 3725 gives 01:02:05; hours do not wrap, so 90000 gives 25:00:00.
        return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }

    public static void PlayClip(this AudioSource audio)
    {
        audio.Stop();
        audio.Play();
    }

    public static void StopClip(this AudioSource audio)
    {
        audio.Stop();
    }
}
