// Stand-in for the Facebook SDK (a sign-in service, not rebuilt): the device has no Facebook account unless a test's own call gives it one, so a login is cancelled.
using System.Collections.Generic;

public delegate void FacebookDelegate(FBResult result);

/// <summary>The answer to a Facebook call: its JSON text, or an error.</summary>
public class FBResult
{
    public FBResult(string text, string error)
    {
        this.Text = text;
        this.Error = error;
    }

    public string Text { get; private set; }

    public string Error { get; private set; }
}

/// <summary>Logs in with the device's account; the graph answers only the friends query.</summary>
public static class FB
{
    private static string account;
    private static List<string> friends = new List<string>();

    public static bool IsLoggedIn { get; private set; }

    /// <summary>Gives the device a Facebook account whose friends playing the game have these ids; null takes it away and logs out.</summary>
    public static void SetDeviceAccount(string userId, params string[] friendIds)
    {
        account = userId;
        friends = new List<string>(friendIds);
        IsLoggedIn = IsLoggedIn && account != null;
    }

    public static void Login(string scope, FacebookDelegate callback)
    {
        IsLoggedIn = account != null;
        callback(IsLoggedIn ? new FBResult("{\"user_id\":\"" + account + "\"}", null) : new FBResult(null, "cancelled"));
    }

    /// <summary>"/me/friends" gives {"data":[{"id":...}]}.</summary>
    public static void API(string query, FacebookDelegate callback)
    {
        if (!IsLoggedIn || query != "/me/friends")
        {
            callback(new FBResult(null, IsLoggedIn ? "unknown query" : "not logged in"));
            return;
        }
        callback(new FBResult("{\"data\":[" + string.Join(",", friends.ConvertAll(id => "{\"id\":\"" + id + "\"}")) + "]}", null));
    }

    /// <summary>The invite goes to every friend: {"to":[...]}.</summary>
    public static void AppRequest(string message, FacebookDelegate callback)
    {
        callback(IsLoggedIn ? new FBResult("{\"to\":[\"" + string.Join("\",\"", friends) + "\"]}", null) : new FBResult(null, "not logged in"));
    }
}
