/*
 * Serializable record of a connected user: a random numeric ID, the login time, the query string
 * of the page URL, and a short rolling log.
 */
using System;
using System.Collections.Generic;
using Firebase;
using Mirror;
using UnityEngine;

[Serializable]
public class User
{
    public string uniqueID;
    public long loginTime;
    public string username = "";
    public string urlParams;
    public string ipAddress;
    public List<string> logs = new List<string>();
    public void AssignUniqueID(NetworkManager network = null)
    {
        uniqueID = UnityEngine.Random.Range(int.MinValue, int.MaxValue).ToString();
        // Stored as a Windows file time in UTC: 100-nanosecond ticks since 1601.
        loginTime = System.DateTime.Now.ToFileTimeUtc();
        if (Application.absoluteURL.IndexOf("?") != -1)
        {
            // "?"[0] is the char '?', and the value kept is the text after the first '?' up to any
            // second one.
            urlParams = Application.absoluteURL.Split("?"[0])[1];
        }
        else
        {
            urlParams = "";
        }
    }

    public void AddLog(string s)
    {
        // The oldest entry is removed only when the count already exceeds 25 before adding, so the
        // log holds at most 26 entries.
        if(logs.Count > 25){
            logs.RemoveAt(0);
        }
        logs.Add(s);
    }
}
