// Stand-in for the Facebook SDK and its graph server (Facebook.Unity): not the service. Login signs
// in a local user, named by the FB_USER environment variable (default "Player"); the scores that
// users post are kept in facebook-scores.txt in the working folder, so a second user who signs in
// on a later launch finds the first one's score.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);

    public enum HttpMethod { GET, POST }

    public interface IGraphResult
    {
        IDictionary<string, object> ResultDictionary { get; }
        Texture2D Texture { get; }
        string Error { get; }
    }

    public interface ILoginResult
    {
        AccessToken AccessToken { get; }
        string Error { get; }
    }

    public class AccessToken
    {
        public string UserId { get; internal set; }
        public static AccessToken CurrentAccessToken { get; internal set; }
    }

    class Result : IGraphResult, ILoginResult
    {
        public IDictionary<string, object> ResultDictionary { get; set; }
        public Texture2D Texture { get; set; }
        public string Error { get; set; }
        public AccessToken AccessToken { get; set; }
    }

    public static class FacebookLogger
    {
        public static void Warn(string message) { Console.WriteLine("[Facebook] warning: " + message); }
    }

    public static class FB
    {
        static string ScoresPath { get { return Path.Combine(Environment.CurrentDirectory, "facebook-scores.txt"); } }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>
        /// permissions is ignored and the callback runs before the call returns, unlike the SDK,
        /// which shows a login dialog and answers later.
        /// </summary>
        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            string user = Environment.GetEnvironmentVariable("FB_USER");
            user = string.IsNullOrEmpty(user) ? "Player" : user;
            AccessToken.CurrentAccessToken = new AccessToken { UserId = user };
            Console.WriteLine("[Facebook] logged in as " + user);
            callback(new Result { AccessToken = AccessToken.CurrentAccessToken });
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Console.WriteLine("[Facebook] logged out");
        }

        /// <summary>Serves /me/scores (POST, formData "score": keeps the user's highest), /app/scores
        /// (GET, highest first) and /{id}/picture (a 128x128 texture).</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            // The callback runs at once and the scores come from the local file, unlike the SDK,
            // which sends the request to Facebook's Graph API and answers later.
            Console.WriteLine("[Facebook] " + method + " " + query);
            var result = new Result();
            Dictionary<string, int> scores = File.Exists(ScoresPath)
                ? File.ReadAllLines(ScoresPath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                : new Dictionary<string, int>();
            if (!IsLoggedIn) result.Error = "not logged in";
            else if (query == "/me/scores" && method == HttpMethod.POST)
            {
                string me = AccessToken.CurrentAccessToken.UserId;
                scores[me] = Math.Max(scores.TryGetValue(me, out int old) ? old : 0, int.Parse(formData["score"]));
                File.WriteAllLines(ScoresPath, scores.Select(kv => kv.Key + "\t" + kv.Value));
                result.ResultDictionary = new Dictionary<string, object> { { "success", true } };
            }
            else if (query == "/app/scores" && method == HttpMethod.GET)
            {
                IList<object> data = scores.OrderByDescending(kv => kv.Value).Select(kv => (object)new Dictionary<string, object> {
                    { "user", new Dictionary<string, object> { { "name", kv.Key }, { "id", kv.Key } } }, { "score", kv.Value } }).ToList();
                result.ResultDictionary = new Dictionary<string, object> { { "data", data } };
            }
            else if (query.Contains("/picture")) result.Texture = new Texture2D(128, 128) { name = query };
            else result.Error = "unknown query";
            callback?.Invoke(result);
        }
    }
}
