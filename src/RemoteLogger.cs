/*
 * Sends a flat key/value record as a JSON POST to a remote logging webhook. Log turns every value
 * into a string, serializes the object, echoes it to the console, and passes it to SendPost only
 * when the UTF-8 body fits the size cap. SendPost starts the request and returns without waiting
 * for or reading the response.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;

public class RemoteLogger : MonoBehaviour {
  public void Log(Dictionary<string, object> obj) {
    string url = "https://webhook.logentries.com" +
                 "/noformat/logs/" +
                 "YOUR_LOGENTRIES_TOKEN";
    Dictionary<string, string> headers = new Dictionary<string, string>();
    headers["Content-Type"] = "application/json";

    JSONNode jsonObject = new JSONClass();
    foreach (var pair in obj) {
      // Each value goes through ToString, so numbers and flags are stored as their text form.
      jsonObject.Add(pair.Key, new JSONData(pair.Value.ToString()));
    }

    string body = jsonObject.ToString();
    Debug.Log(body);
    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(body);
    // 8k is max size per body according to Logentries
    if (bytes.Length <= 8*1024) {
      SendPost(url, bytes, headers);
    } else {
      Debug.LogError("Too large");
    }
  }

  private static void SendPost(string url, byte[] utfBytes,
                               Dictionary<string, string> headers) {
    UnityWebRequest request = new UnityWebRequest(url);
    request.method = "POST";
    request.SetRequestHeader("Content-Type", "application/json");
    request.useHttpContinue = false;
    request.chunkedTransfer = false;
    // No redirects are followed, and the request is abandoned after 60 seconds.
    request.redirectLimit = 0;
    request.timeout = 60;
    request.uploadHandler = new UploadHandlerRaw(utfBytes);
    request.SendWebRequest();
  }
}
