/*
 * Keeps a pool of damage-number effects under this object and plays one per Play call.
 */
using UnityEngine;
using System.Collections;

public class DamageTxtMgr : Manager<DamageTxtMgr>
{
	public GameObject txtPrefab;

	ObjectPool<DamageTxtFX> objectPool;
	Transform set;

	void Awake ()
	{
		set = transform;
		Init ();
	}

	void Init ()
	{
		objectPool = new ObjectPool<DamageTxtFX> (0);
		// Seven instances are created, one per physics step. Until one is available, Play skips
		// when Pop yields null.
		StartCoroutine (MakeObj ());
	}

	IEnumerator MakeObj ()
	{
		for (int i = 0; i < 7; i++) {
			Transform obj = Instantiate (txtPrefab).transform;
			obj.SetParent (set);
			DamageTxtFX txt = obj.GetComponent<DamageTxtFX> ();
			// Each effect pushes itself back into the pool through this callback when it finishes.
			txt.onFinishFunc = ReturnDamageTxtFx;

			objectPool.Push (txt);

			yield return new WaitForFixedUpdate ();
		}
	}

	void ReturnDamageTxtFx (DamageTxtFX dmgTxt)
	{
		objectPool.Push (dmgTxt);
	}

	public void Play (LargeFloat dmg, Vector3 position, bool isCritical = false)
	{
		DamageTxtFX dmgTxt = objectPool.Pop();

		if (dmgTxt == null) {
			return;
		}

		dmgTxt.Play (dmg, position, isCritical);
	}
}
