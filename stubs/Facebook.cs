// Stand-in for the Facebook SDK (Facebook.Unity, Facebook.MiniJSON), a sign-in service: it answers
// at once from the account that the host sets, as Graph JSON, and keeps the posts made. No account
// set means the sign-in fails; the host can make the next sign-in declined.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST
    }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    internal class Result : ILoginResult, IGraphResult, IShareResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
    }

    /// <summary>The account that signs in on this device, set by the host.</summary>
    public class FacebookAccount
    {
        public string id, name, email, firstName, lastName, pictureUrl;
    }

    public static class FB
    {
        public static FacebookAccount account;
        public static bool declineNextLogin;
        public static readonly List<Dictionary<string, string>> posts = new List<Dictionary<string, string>>();
        private static List<string> granted = new List<string>();

        public static bool IsLoggedIn { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            onInitComplete();
        }

        /// <summary>
        /// Unlike the SDK, which shows a login dialog where the user decides, this stub answers
        /// before returning and grants every permission requested.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Result result = new Result();
            if (account == null)
                result.Error = "No Facebook account on this device";
            else if (declineNextLogin)
            {
                declineNextLogin = false;
                result.RawResult = "{\"cancelled\":true}";
            }
            else
            {
                IsLoggedIn = true;
                granted = permissions.ToList();
                result.RawResult = JsonSerializer.Serialize(new Dictionary<string, string> { { "user_id", account.id }, { "granted_permissions", string.Join(",", granted) } });
            }
            callback(result);
        }

        public static void LogOut()
        {
            IsLoggedIn = false;
        }

        /// <summary>
        /// Unlike the SDK, which sends the query to the Graph API, this stub answers only me,
        /// me/permissions and a POST to me/feed from the set account, and calls back before
        /// returning.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            Result result = new Result();
            string[] parts = query.Split('?');
            if (!IsLoggedIn)
                result.Error = "An active access token must be used to query information about the current user.";
            else if (parts[0] == "me" && method == HttpMethod.GET)
                result.RawResult = JsonSerializer.Serialize(Me(parts.Length > 1 ? parts[1].Replace("fields=", "").Split(',') : new[] { "id", "name" }));
            else if (parts[0] == "me/permissions" && method == HttpMethod.GET)
                result.RawResult = JsonSerializer.Serialize(new { data = new[] { granted.ToDictionary(p => p, p => 1) } });
            else if (parts[0] == "me/feed" && method == HttpMethod.POST)
                result.RawResult = Post(formData);
            else
                result.Error = "Unknown path components: /" + parts[0];
            callback(result);
        }

        private static Dictionary<string, object> Me(string[] fields)
        {
            Dictionary<string, object> me = new Dictionary<string, object>();
            foreach (string field in fields)
            {
                if (field == "id") me[field] = account.id;
                if (field == "name") me[field] = account.name;
                if (field == "first_name") me[field] = account.firstName;
                if (field == "last_name") me[field] = account.lastName;
                if (field == "email" && granted.Contains("email") && !string.IsNullOrEmpty(account.email)) me[field] = account.email;
                if (field == "picture") me[field] = new { data = new { url = account.pictureUrl } };
            }
            return me;
        }

        private static string Post(IDictionary<string, string> post)
        {
            posts.Add(new Dictionary<string, string>(post));
            Debug.Log("[Facebook] posted to the feed: " + string.Join(", ", post.Select(p => p.Key + "=" + p.Value)));
            return JsonSerializer.Serialize(new { id = account.id + "_" + posts.Count });
        }

        /// <summary>
        /// Unlike the SDK, which opens a share dialog, this stub records the post at once and
        /// ignores toId, picture and mediaSource.
        /// </summary>
        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            Result result = new Result();
            if (!IsLoggedIn)
                result.Error = "Not logged in";
            else
                result.RawResult = Post(new Dictionary<string, string> { { "link", link == null ? "" : link.ToString() }, { "name", linkName }, { "caption", linkCaption }, { "description", linkDescription } });
            callback(result);
        }
    }
}

namespace Facebook.MiniJSON
{
    /// <summary>Hands on to System.Text.Json: objects, lists, strings, long or double, bool, null.</summary>
    public static class Json
    {
        public static object Deserialize(string json)
        {
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json ?? ""))
                    return Convert(document.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object Convert(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    return element.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JsonValueKind.Array:
                    return element.EnumerateArray().Select(Convert).ToList();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long number;
                    return element.TryGetInt64(out number) ? (object)number : element.GetDouble();
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return element.GetBoolean();
                default:
                    return null;
            }
        }
    }
}
