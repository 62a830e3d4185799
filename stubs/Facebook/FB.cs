// Stand-in for Facebook SDK's FB static API (init, log-in as a local user, Graph "me" query).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET }

    public static class FB
    {
        // The local user that log-in signs in as; a test may change them before logging in.
        public static string LocalUserId = "1";
        public static string LocalUserName = "Local Player";

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            SdkRunner.Later(() =>
            {
                IsInitialized = true;
                onInitComplete?.Invoke();
            });
        }

        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            SdkRunner.Later(() =>
            {
                AccessToken.CurrentAccessToken = new AccessToken(LocalUserId);
                callback?.Invoke(new FBResult(new Dictionary<string, object> { { "user_id", LocalUserId } }));
            });
        }

        public static void LogOut() => AccessToken.CurrentAccessToken = null;

        // Only the logged-in user's own node ("me", "me?fields=...") answers: its id and name.
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            SdkRunner.Later(() =>
            {
                var result = new Dictionary<string, object>();
                string path = (query ?? "").Split('?')[0].Trim('/');
                if (IsLoggedIn && path == "me")
                {
                    result["id"] = AccessToken.CurrentAccessToken.UserId;
                    result["name"] = LocalUserName;
                }
                callback?.Invoke(new FBResult(result));
            });
        }
    }
}
