using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Ranking: the friends and world tables, their slide, and inviting a friend who doesn't play yet.
public class RankingTests
{
	// The account's friends: Dee doesn't play; Ann and Bob play, with their scores on the server.
	const string Data = "player 1000 Player score=5000\nplayer 1001 Ann_Lee score=12000\nplayer 1002 Bob score=3000\nplayer 1010 Stranger score=20000\n";

	[Fact]
	public void TheTablesListFriendsAndEveryPlayerInScoreOrderWithTheirWeeklyRewards()
	{
		Sit(Data, s =>
		{
			s.Run("tap 1-btnRanking", "wait 1");
			// The pictures come from an outside address, which fails here: each of the three is asked again
			// once a second, not every frame.
			Assert.InRange(s.RequestsIn(1.5f), 3, 6);
			Assert.Equal(new[] { "1 Ann Lee 0", "2 Player 1", "3 Bob 2" }, Bars("_inTab0/_rankFriendGroup"));
			Assert.Null(Sitting.Find("Ranking/_inTab1"));
			s.Run("tap World0", "wait 0.5");
			Assert.Equal(new[] { "1 Stranger 0", "2 Ann Lee 1", "3 Player 2", "4 Bob 3" }, Bars("_inTab1/_rankWorldGroup"));
			Assert.Null(Sitting.Find("Ranking/_inTab0"));
		});
	}

	// A player with no friends: the tables open with nothing to invite.
	[Fact]
	public void AVerticalSwipeSlidesALongTableWithinItsEnds()
	{
		string data = string.Concat(Enumerable.Range(1, 12).Select(i => "player " + (1000 + i) + " P" + i + " score=" + i + "\n"));
		using (Sitting s = new Sitting(data))
		{
			s.LogIn();
			s.Run("tap 1-btnRanking", "wait 1", "tap World0", "wait 0.5");
			Transform list = Sitting.Find("Ranking/_inTab1/_rankWorldGroup/_par").transform;
			s.Run("swipe 360 400 360 700", "wait 1");
			Assert.InRange(list.position.y, 1f, 13 * 2 - 16);
			s.Run("swipe 360 300 360 1000", "swipe 360 300 360 1000", "wait 1");
			Assert.Equal(13 * 2 - 16, list.position.y, 3);
			s.Run("swipe 360 1000 360 300", "swipe 360 1000 360 300", "wait 1");
			Assert.Equal(0, list.position.y, 3);
		}
	}

	[Fact]
	public void TouchingAnInviteBarSendsTheInviteAndRaisesTheInviteAchievements()
	{
		Sit(Data, s =>
		{
			s.Run("tap 1-btnRanking", "wait 1", "tap Invite0", "wait 0.5");
			int dialogs = FacebookCombo.Dialogs.Count;
			s.Run("tap _inviteBarPrototype(Clone)", "wait 1");
			Assert.Equal(dialogs + 1, FacebookCombo.Dialogs.Count);
			Assert.Equal("apprequests", FacebookCombo.Dialogs[dialogs].Key);
			Assert.Equal("[1003]", FacebookCombo.Dialogs[dialogs].Value["to"]);
			Assert.Equal(new[] { 1, 1, 1, 1, 1 }, s.Me.acProgress.Skip(16).Take(5));
		});
	}

	// A sitting logged in with the account's friends set for the sign-in stand-in.
	static void Sit(string data, Action<Sitting> run)
	{
		Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", "1003:Dee,1001:Ann Lee,1002:Bob");
		Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS_PLAYING", "1001,1002");
		try
		{
			using (Sitting s = new Sitting(data))
			{
				s.LogIn();
				run(s);
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", null);
			Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS_PLAYING", null);
		}
	}

	// A table's bars from the top: "rank name weekly-reward-shown".
	static string[] Bars(string group)
	{
		Transform list = Sitting.Find("Ranking/" + group + "/_par").transform;
		return list.Cast<Transform>().OrderByDescending(t => t.position.y).Select(t =>
		{
			CwwRankBox bar = t.GetComponent<CwwRankBox>();
			return bar.rank.text + " " + bar.name.text + " " + Array.FindIndex(bar.reward.reward, r => r.activeSelf);
		}).ToArray();
	}
}
