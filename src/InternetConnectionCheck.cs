/*
 * Polls a fixed web address from Start and counts a download of more than 5000 bytes as a live
 * connection. If both the first try and one immediate retry fall short, it loads the no-connection
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InternetConnectionCheck : MonoBehaviour {
    IEnumerator checkInternetConnection()
    {
        while (true)
        {
            WWW www = new WWW("http://google.com");
            yield return www;
            print(www.bytesDownloaded);
            if(www.bytesDownloaded > 5000)
            {
                print("Connected");
            }
            else
            {
                print("Trying Again For Getting Connection");
                // A single short download gets one retry before the scene change.
                WWW www2 = new WWW("http://google.com");
                yield return www2;
                print(www2.bytesDownloaded);
                if (www2.bytesDownloaded > 5000)
                {
                    print("Connected");
                }
                else
                {
                    print("Again No connection"); 
                     SceneManager.LoadScene("NoConnectionScene");
                }
                print("No connection"); 
                www2.Dispose();
            }
            www.Dispose();
            // Each round waits 12 seconds, so the loop keeps running for as long as this object
            // does.
            yield return new WaitForSeconds(12);
        }
    }

    void Start()
    {
        StartCoroutine(checkInternetConnection()); 
    }
}
