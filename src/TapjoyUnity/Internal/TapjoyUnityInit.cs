/*
 * Calls ApiBindingAndroid.Install from Awake, when this component first wakes.
 */
using UnityEngine;

namespace TapjoyUnity.Internal {
	public sealed class TapjoyUnityInit : MonoBehaviour {

		void Awake() {
            ApiBindingAndroid.Install();
		}

	}

}
