// Stand-in for the Facebook SDK's FB, IResult and AccessToken (the rest of Facebook.Unity is in
// src/Facebook/Unity). No network: a Graph call answers its callback at once, not cancelled and
// without error.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
	}

	public class AccessToken
	{
	}

	public static class FB
	{
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
		{
			Debug.Log(string.Format("FB.API {0} {1}", method, query));
			if (callback != null)
				callback(new GraphResult());
		}

		private class GraphResult : IGraphResult
		{
			public string Error { get { return null; } }
			public bool Cancelled { get { return false; } }
			public IList<object> ResultList { get { return null; } }
			public Texture2D Texture { get { return null; } }
		}
	}
}
