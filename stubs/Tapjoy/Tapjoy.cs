// Stand-in for the Tapjoy plugin: the Tapjoy namespace (src only has `using Tapjoy;`) and the base
// types that src/TapjoyUnity uses. There is no Android runtime here to bind to.
namespace Tapjoy
{
}

namespace TapjoyUnity
{
	public abstract class TapjoyRuntimeCallbacks
	{
		public abstract string GetFyberUserId();
	}
}

namespace TapjoyUnity.Internal
{
	public static class ApiBindingAndroid
	{
		// Nothing to bind: there is no Android runtime here.
		public static void Install()
		{
		}
	}
}
