// Stands in for the Facebook SDK for Unity (Facebook.Unity): one local account, its id and name from env FB_USER_ID / FB_USER_NAME.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET }

    public interface IResult
    {
        IDictionary<string, object> ResultDictionary { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IShareResult : IResult { }

    class Result : ILoginResult, IGraphResult, IShareResult
    {
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public override string ToString() => GetType().Name + ": {" + string.Join(",", ResultDictionary.Select(p => "\"" + p.Key + "\":\"" + p.Value + "\"")) + "}";
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; private set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }

        internal static void SignIn(IEnumerable<string> permissions)
        {
            CurrentAccessToken = new AccessToken { UserId = FB.UserIdSetting, Permissions = permissions.ToList() };
        }
        internal static void SignOut() { CurrentAccessToken = null; }
    }

    public static class FB
    {
        internal static string UserIdSetting => Environment.GetEnvironmentVariable("FB_USER_ID") ?? "1000";
        static string UserName => Environment.GetEnvironmentVariable("FB_USER_NAME") ?? "Farmer";
        // The session outlives the app, as the SDK keeps its token on the device.
        static string SessionFile => Path.Combine(Application.persistentDataPath, "fb_session");

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (File.Exists(SessionFile)) AccessToken.SignIn(File.ReadAllLines(SessionFile));
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { Debug.Log("FB: app activated"); }

        /// <summary>
        /// Grants the permissions at once, with none of the SDK's login dialog, and the callback's
        /// result has an empty ResultDictionary.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            var perms = permissions ?? new[] { "public_profile" };
            AccessToken.SignIn(perms);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(SessionFile, perms);
            callback?.Invoke(new Result());
        }

        public static void LogOut()
        {
            AccessToken.SignOut();
            File.Delete(SessionFile);
        }

        /// <summary>
        /// Sends no Graph request, unlike the SDK: the method and formData are ignored, the
        /// callback runs at once, and only the id and name fields are ever filled.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            var r = new Result();
            if (IsLoggedIn)
            {
                int f = query.IndexOf("fields=");
                var fields = f < 0 ? new[] { "id", "name" } : query.Substring(f + 7).Split('&')[0].Split(',');
                foreach (var field in fields)
                    if (field == "id") r.ResultDictionary["id"] = AccessToken.CurrentAccessToken.UserId;
                    else if (field == "name") r.ResultDictionary["name"] = UserName;
            }
            callback?.Invoke(r);
        }

        /// <summary>
        /// Opens no share dialog, unlike the SDK, and reports a post id every time.
        /// </summary>
        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            var r = new Result();
            r.ResultDictionary["postId"] = (AccessToken.CurrentAccessToken?.UserId ?? UserIdSetting) + "_" + DateTime.Now.Ticks;
            Debug.Log("FB: shared " + contentURL);
            callback?.Invoke(r);
        }
    }
}
