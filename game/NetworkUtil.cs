/*
 * Polls a web request in a coroutine to keep a static internet-connectivity flag current. It
 * rechecks after 20 s when connected and after 2 s when not.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NetworkUtil : MonoBehaviour {



    public float maxTime = 5;
    public float currentTime = 0;

    const float successRetry = 20; // seconds
    const float failRetry = 2; // seconds

    public static bool IsConnectedToInternet { get; private set; }

    public void OnEnable() {
        StartCoroutine(ConnectivityLoop());
    }

    public IEnumerator ConnectivityLoop() {
        // Each pass resets the timer and issues a fresh request.
        while (enabled) {
            currentTime = 0;
            WWW test = new WWW("http://google.com");

            while (!test.isDone) {
                currentTime += Time.deltaTime;

                // Gives up once the request takes more than maxTime seconds (5 by default).
                if (currentTime > maxTime) {
                    IsConnectedToInternet = false;
                    break;
                }

                yield return null;
            }

            // Online only if the request finished within the limit and reported no error.
            if (currentTime < maxTime && string.IsNullOrEmpty(test.error)) {
                IsConnectedToInternet = true;
                yield return new WaitForSeconds(successRetry);
            } else {
                IsConnectedToInternet = false;
                yield return new WaitForSeconds(failRetry);
            }
            // Dispose runs only after the wait, so each request is released before the next pass.
            test.Dispose();

            yield return null;
        }
    }
}
