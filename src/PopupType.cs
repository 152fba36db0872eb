/*
 * Popup kinds with implicit values, so reordering members changes the integer behind each one.
 */
using UnityEngine;

public enum PopupType
{
	Relic,
		Reborn,
		Menu,
		Record,
		Setting,
		Treasure,
		Weapon,
		HeroInfo,
		Achieve,
		RebornResult,
		StageClearResult,
		Review,
		FBShare,
		StartEvent,
		Exit,
		Load,
		ChangeCage,
		Language,
		Coupon, TutorialStart, HalfDaySale
}
