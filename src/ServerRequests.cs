/*
 * Builds configured but unsent UnityWebRequest objects for GET, DELETE, POST and PUT; callers send
 * them, yield on them and dispose of them. Each factory first clears Unity's cookie cache and
 * then, when a token is given, attaches it as an explicit Cookie header, so the session sent is
 * the token the game keeps. POST and PUT encode the body as UTF-8 JSON and attach a buffered
 * download handler for the response.
 */
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Text;

namespace WELVAZA
{
    public static class ServerRequests
    {
        // Make sure to use "using" and dispose UnityWebReqeust object for each route you call

        public static UnityWebRequest GET(string url, string token = null)
        {
            // Clearing first keeps cookies cached from earlier responses, such as a login, out of
            // this request.
            UnityWebRequest.ClearCookieCache();

            UnityWebRequest req = UnityWebRequest.Get(url);


            // A null or empty token sends no Cookie header, as happens before the first login.
            if (!string.IsNullOrEmpty(token))
            {
                req.SetRequestHeader("Cookie", token);
            }


            req.SetRequestHeader("Content-Type", "application/json");

            return req;
        }

        public static UnityWebRequest DELETE(string url, string token = null)
        {
            UnityWebRequest.ClearCookieCache();

            UnityWebRequest req = UnityWebRequest.Delete(url);


            if (!string.IsNullOrEmpty(token))
            {
                req.SetRequestHeader("Cookie", token + ";" + req.GetResponseHeader("cookie"));
            }


            req.SetRequestHeader("Content-Type", "application/json");

            return req;
        }


        public static UnityWebRequest POST(string url, string body, string token = null)
        {
            UnityWebRequest.ClearCookieCache();

            UnityWebRequest req = new UnityWebRequest(url, "POST");

            // Encoded as UTF-8, so a non-ASCII character such as ä becomes two bytes of the body.
            byte[] bodyRaw = new UTF8Encoding().GetBytes(body);
            req.uploadHandler = new UploadHandlerRaw(bodyRaw);
            // Buffers the response so callers can read downloadHandler.text once the request
            // completes.
            req.downloadHandler = new DownloadHandlerBuffer();

            req.SetRequestHeader("Content-Type", "application/json");

            // add token to request
            if (!string.IsNullOrEmpty(token))
            {
                req.SetRequestHeader("Cookie", token);
            }

            return req;
        }

        public static UnityWebRequest PUT(string url, string body, string token = null)
        {
            UnityWebRequest.ClearCookieCache();

            UnityWebRequest req = new UnityWebRequest(url, "PUT");

            byte[] bodyRaw = new UTF8Encoding().GetBytes(body);
            req.uploadHandler = new UploadHandlerRaw(bodyRaw);
            req.downloadHandler = new DownloadHandlerBuffer();

            req.SetRequestHeader("Content-Type", "application/json");

            // add token to request
            if (!string.IsNullOrEmpty(token))
            {
                req.SetRequestHeader("Cookie", token);
            }

            return req;
        }
    }
}
