// Stand-in for the Android native plug-in: there is no phone here, so a toast, an e-mail, the store
// page and a vibration are printed as a person would see or feel them.
using System;
using UnityEngine;

public static class AndroidNativeFunctions
{
    public static void ShowToast(string text)
    {
        Engine.Print("[toast] " + text);
    }

    public static void SendEmail(string message, string subject, string address)
    {
        Engine.Print("[email] " + address + ": " + subject + ": " + message);
    }

    public static void OpenGooglePlay(string packageId)
    {
        Engine.Print("[store] " + packageId);
    }

    public static void Vibrate(int milliseconds)
    {
        Engine.Print("[vibrate] " + milliseconds);
    }

    public static string GetAndroidID()
    {
        return Environment.MachineName;
    }
}
