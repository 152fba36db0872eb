// Stand-in for the Google Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi).
// No Play Games service exists here: its local user is never signed in.
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableSavedGames()
			{
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		private static PlayGamesPlatform instance;

		public static bool DebugLogEnabled { get; set; }

		public ILocalUser localUser { get; } = new UnityEngine.SocialPlatforms.Impl.LocalUser();

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
					InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
				return instance;
			}
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			// No cloud service: the saved-games setting has nothing to open.
			instance = new PlayGamesPlatform();
		}

		// Makes this the platform behind UnityEngine.Social.
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		// There is no screen to show it on and nobody is signed in.
		public void ShowAchievementsUI()
		{
		}
	}
}
