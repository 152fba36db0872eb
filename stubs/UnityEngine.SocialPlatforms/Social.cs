// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms. No game service is reached here:
// the local user is never signed in, and reports answer false.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
	}

	// Unity's default platform.
	public class Local : ISocialPlatform
	{
		public ILocalUser localUser { get; } = new Impl.LocalUser();
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class LocalUser : ILocalUser
	{
		public bool authenticated { get { return false; } }

		// There is no sign-in service, so sign-in fails.
		public void Authenticate(Action<bool> callback)
		{
			callback?.Invoke(false);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();

		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		// Not signed in: nothing is reported.
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			callback?.Invoke(false);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			callback?.Invoke(false);
		}
	}
}
