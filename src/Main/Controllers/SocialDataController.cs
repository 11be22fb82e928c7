using StaRTS.Externals.Manimal;
using StaRTS.Main.Models.Commands.Squad;
using StaRTS.Main.Models.Commands.Squad.Requests;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;
using System.Collections.Generic;

namespace StaRTS.Main.Controllers
{
	/// <summary>
	/// The player's Facebook side: logging in, the friends who play the game (whose leaderboard
	/// entries are their details) and invites.
	/// </summary>
	public class SocialDataController
	{
		public delegate void OnFBFriendsDelegate();

		public delegate void OnAllDataFetchedDelegate();

		public delegate void OnRequestDelegate(FBResult result);

		public event OnFBFriendsDelegate FriendsDetailsCB;

		public List<string> FriendIds
		{
			get;
			private set;
		}

		public bool IsLoggedIn
		{
			get
			{
				return FB.IsLoggedIn;
			}
		}

		public SocialDataController()
		{
			Service.Set<SocialDataController>(this);
			this.FriendIds = new List<string>();
		}

		/// <summary>
		/// Logs in and fetches the friends, then their leaderboard entries; a cancelled login
		/// fetches nothing.
		/// </summary>
		public void Login(OnAllDataFetchedDelegate onAllDataFetched)
		{
			FB.Login("user_friends", delegate(FBResult login)
			{
				if (FB.IsLoggedIn)
				{
					FB.API("/me/friends", delegate(FBResult friends)
					{
						this.OnFriendsFetched(friends, onAllDataFetched);
					});
				}
			});
		}

		private void OnFriendsFetched(FBResult result, OnAllDataFetchedDelegate onAllDataFetched)
		{
			this.FriendIds.Clear();
			Dictionary<string, object> reply = new JsonParser(result.Text).Parse() as Dictionary<string, object>;
			foreach (object friend in (List<object>)reply["data"])
			{
				this.FriendIds.Add((string)((Dictionary<string, object>)friend)["id"]);
			}
			onAllDataFetched();
			GetLeaderboardFriendsCommand command = this.FriendsLeaderboardCommand();
			command.AddSuccessCallback(delegate
			{
				if (this.FriendsDetailsCB != null)
				{
					this.FriendsDetailsCB();
				}
			});
			Service.Get<ServerAPI>().Sync(command);
		}

		/// <summary>Asks for the leaderboard entries of the player and the friends.</summary>
		public GetLeaderboardFriendsCommand FriendsLeaderboardCommand()
		{
			return new GetLeaderboardFriendsCommand(new FriendLBIDRequest
			{
				PlayerId = Service.Get<CurrentPlayer>().PlayerId,
				FriendIDs = string.Join(",", this.FriendIds)
			});
		}

		public void InviteFriends(OnRequestDelegate onRequest)
		{
			FB.AppRequest(Service.Get<Lang>().Get("INVITE_FB_DESC"), new FacebookDelegate(onRequest));
		}
	}
}
