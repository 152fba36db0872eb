/*
 * String constants used as keys for two saved option flags.
 */
using UnityEngine;

public static class SaveOptionKey {

	public const string SHOW_PROLOGUE = "IS_SHOW_PROLOGUE";
	public const string TUTORIAL_CONDITION = "IS_TUTORIAL_CON";
}
