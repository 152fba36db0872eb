/*
 * A MonoBehaviour whose constructor, Start and Update are all empty, so it does nothing.
 */
using UnityEngine;

public class ADObjFX : MonoBehaviour
{
	public ADObjFX ()
	{
	}

	void Start ()
	{
	}

	void Update ()
	{
	}
}
