/*
 * Runtime callbacks subclass whose GetFyberUserId override returns string.Empty.
 */
namespace TapjoyUnity {

	public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks {

		public override string GetFyberUserId() {
			return string.Empty;
		}

	}

}
