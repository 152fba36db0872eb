// Stand-in for the Nend ad plugin's banner component. src only holds it in a serialized field.
using UnityEngine;

namespace NendUnityPlugin.AD
{
	public class NendAdBanner : MonoBehaviour
	{
	}
}
