// Stands in for the Prime31 Facebook plug-in (Facebook, FacebookCombo, FacebookManager, the result
// types, Prime31.P31Error, Prime31.Utils): a sign-in on this machine, reaching no network. The
// signed-in account and its friends come from settings, read at each call:
//   FACEBOOK_ACCOUNT          "id:name" of the account (default "1000:Player")
//   FACEBOOK_FRIENDS          comma-separated "id:name" of its friends (default none)
//   FACEBOOK_FRIENDS_PLAYING  comma-separated ids of those friends who play (default all of them)
// Answers are given at once, through the completion handler. Dialogs and shares are printed and
// recorded for the host to see.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class FacebookMeResult
{
	public string id;
	public string name;
}

public class FacebookFriend
{
	public string id;
	public string name;
}

public class FacebookFriendsResult
{
	public List<FacebookFriend> data = new List<FacebookFriend>();
}

public class Facebook
{
	public static readonly Facebook instance = new Facebook();

	// Host only: what was shared through postImage, in order.
	public static readonly List<string> Shares = new List<string>();

	static string Setting(string name, string otherwise)
	{
		return Environment.GetEnvironmentVariable(name) ?? otherwise;
	}

	static string[] List(string setting)
	{
		return setting.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
	}

	static FacebookFriend Person(string idName)
	{
		string[] parts = idName.Split(new[] { ':' }, 2);
		return new FacebookFriend { id = parts[0], name = parts.Length > 1 ? parts[1] : "" };
	}

	static List<FacebookFriend> Friends()
	{
		List<FacebookFriend> friends = new List<FacebookFriend>();
		foreach (string f in List(Setting("FACEBOOK_FRIENDS", "")))
			friends.Add(Person(f));
		return friends;
	}

	public void getMe(Action<string, FacebookMeResult> completionHandler)
	{
		if (!FacebookCombo.isSessionValid())
		{
			completionHandler("no open session", null);
			return;
		}
		FacebookFriend me = Person(Setting("FACEBOOK_ACCOUNT", "1000:Player"));
		completionHandler(null, new FacebookMeResult { id = me.id, name = me.name });
	}

	public void getFriends(Action<string, FacebookFriendsResult> completionHandler)
	{
		if (!FacebookCombo.isSessionValid())
		{
			completionHandler("no open session", null);
			return;
		}
		completionHandler(null, new FacebookFriendsResult { data = Friends() });
	}

	// Knows one request, the one LoadMenu makes: the account's friends who use the game, answered as
	// { "data": [ { "uid": id }, ... ] }.
	public void graphRequest(string path, Action<string, object> completionHandler)
	{
		if (!FacebookCombo.isSessionValid())
		{
			completionHandler("no open session", null);
			return;
		}
		if (!path.Contains("is_app_user=1"))
		{
			completionHandler("request not known here: " + path, null);
			return;
		}
		string playing = Environment.GetEnvironmentVariable("FACEBOOK_FRIENDS_PLAYING");
		List<object> data = new List<object>();
		foreach (FacebookFriend f in Friends())
			if (playing == null || Array.IndexOf(List(playing), f.id) >= 0)
				data.Add(new Dictionary<string, object> { { "uid", f.id } });
		completionHandler(null, new Dictionary<string, object> { { "data", data } });
	}

	// Shares an image with a message on the account's wall: printed and recorded in Shares; the
	// answer is { "id": post id }.
	public void postImage(byte[] image, string message, Action<string, object> completionHandler)
	{
		if (!FacebookCombo.isSessionValid())
		{
			completionHandler("no open session", null);
			return;
		}
		Shares.Add(message);
		Debug.Log("Facebook share (" + image.Length + " bytes of image): " + message);
		completionHandler(null, new Dictionary<string, object> { { "id", "post" + Shares.Count } });
	}
}

public static class FacebookCombo
{
	static bool session;

	// Host only: the dialogs asked for, in order (type and options).
	public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Dialogs = new List<KeyValuePair<string, Dictionary<string, string>>>();

	public static void init()
	{
	}

	public static bool isSessionValid()
	{
		return session;
	}

	public static void loginWithReadPermissions(string[] permissions)
	{
		Debug.Log("Facebook login, asking for " + string.Join(", ", permissions));
		session = true;
		FacebookManager.RaiseSessionOpened();
	}

	public static void showDialog(string dialogType, Dictionary<string, string> options)
	{
		Dialogs.Add(new KeyValuePair<string, Dictionary<string, string>>(dialogType, options));
		List<string> shown = new List<string>();
		foreach (KeyValuePair<string, string> o in options)
			shown.Add(o.Key + "=" + o.Value);
		Debug.Log("Facebook dialog " + dialogType + ": " + string.Join(", ", shown));
	}
}

public static class FacebookManager
{
	public static event Action sessionOpenedEvent;

	// The sign-in stand-in never fails and shows no real dialog, so nothing raises these.
#pragma warning disable 0067
	public static event Action<P31Error> loginFailedEvent;
	public static event Action<string> dialogCompletedWithUrlEvent;
	public static event Action<P31Error> dialogFailedEvent;
	public static event Action<object> graphRequestCompletedEvent;
	public static event Action<P31Error> graphRequestFailedEvent;
	public static event Action<bool> facebookComposerCompletedEvent;
	public static event Action<P31Error> reauthorizationFailedEvent;
	public static event Action reauthorizationSucceededEvent;
	public static event Action<P31Error> shareDialogFailedEvent;
	public static event Action<Dictionary<string, object>> shareDialogSucceededEvent;
#pragma warning restore 0067

	internal static void RaiseSessionOpened()
	{
		if (sessionOpenedEvent != null)
			sessionOpenedEvent();
	}
}

namespace Prime31
{
	public class P31Error
	{
		public string message;

		public override string ToString()
		{
			return message;
		}
	}

	public static class Utils
	{
		// Prints an object, lists and dictionaries with their contents.
		public static void logObject(object obj)
		{
			Debug.Log(Show(obj));
		}

		static string Show(object obj)
		{
			IDictionary dict = obj as IDictionary;
			if (dict != null)
			{
				List<string> pairs = new List<string>();
				foreach (DictionaryEntry e in dict)
					pairs.Add(e.Key + ": " + Show(e.Value));
				return "{ " + string.Join(", ", pairs) + " }";
			}
			IList list = obj as IList;
			if (list != null)
			{
				List<string> items = new List<string>();
				foreach (object o in list)
					items.Add(Show(o));
				return "[ " + string.Join(", ", items) + " ]";
			}
			return obj == null ? "null" : obj.ToString();
		}
	}
}
