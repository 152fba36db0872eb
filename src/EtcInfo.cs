/*
 * Holds a fixed table of 50 item entries, each pairing an id with an icon name, and looks entries
 * up by id. The lookup uses the array position id-1, not the stored id field. The table must
 * therefore stay in order, with the entry for id n at index n-1.
 */
using UnityEngine;
using LitJson;

public class EtcInfo : MonoBehaviour
{
	/// <summary>
	/// Ids run from 1 to 50 with no gaps. A few icon names contain spaces, and they are returned
	/// exactly as written.
	/// </summary>
	private static Data[] list = 
	{
		new Data(1,"A_mouth_watering_piece_of_meat"),
		new Data(2,"Blue_claw_clutches"),
		new Data(3,"Bones_of_the clutches"),
		new Data(4,"Broken_Sword"),
		new Data(5,"Broken_Sword_piece"),
		new Data(6,"Candy_Pumpkin"),
		new Data(7,"Cut_baguette"),
		new Data(8,"Escaped_slaves_traces"),
		new Data(9,"Eye_of_Cthulhu"),
		new Data(10,"Eye_of_the_plate"),
		new Data(11,"Fang_of_the_Lizard"),
		new Data(12,"Feather_of_the_Black_Rock_Harpy"),
		new Data(13,"Fresh_grapes"),
		new Data(14,"Fur_Kobold"),
		new Data(15,"Giant_chicken_legs"),
		new Data(16,"Giant_pieces_of_chicken_beaks"),
		new Data(17,"Giant_tree_leaves"),
		new Data(18,"Giant_tree_wood carving"),
		new Data(19,"Golden_Parchment"),
		new Data(20,"Harpy_feathers_of_snowy_mountains"),
		new Data(21,"hat_of_fungus"),
		new Data(22,"Heart_of_Golem"),
		new Data(23,"Home_of_the_snail_Wizard"),
		new Data(24,"Horn_of_Behemoth"),
		new Data(25,"Horn_of_Incubus"),
		new Data(26,"Jacket_button_of_Beelzebub"),
		new Data(27,"Kobold_Leather"),
		new Data(28,"Leather_Moloch"),
		new Data(29,"Leather_Nergal"),
		new Data(30,"Lucifer's_horns"),
		new Data(31,"Lucky_Four_Leaf_Clover"),
		new Data(32,"Lunch_Fishman"),
		new Data(33,"Molar_Ogre"),
		new Data(34,"Moloch_mark_tenderloin"),
		new Data(35,"Mummy_bandages"),
		new Data(36,"Nergal_tail"),
		new Data(37,"Nipper's_clutches"),
		new Data(38,"Orc_teeth"),
		new Data(39,"Release_of_the hand mirror"),
		new Data(40,"Sap_Green_Jelly"),
		new Data(41,"Sour_Blueberry"),
		new Data(42,"Sweet_chocolate"),
		new Data(43,"Tentacles_of_Forneus"),
		new Data(44,"the_body_of_the_fungus"),
		new Data(45,"the_horns_of_the_pluton"),
		new Data(46,"The_key_of_the guard"),
		new Data(47,"The_mysterious_water"),
		new Data(48,"Vampire_ashes"),
		new Data(49,"Wing_piece_of_Belial"),
		new Data(50,"Wings_of_the_Red_Dragon"),
	};

	/// <summary>
	/// Data is a struct, so the caller gets its own copy of the entry. Any id outside 1..50 throws
	/// IndexOutOfRangeException; for example, id 0 reads index -1 and id 51 reads index 50.
	/// </summary>
	public static Data GetData(int id)
	{
		return list[id-1];
	}

	/// <summary>
	/// Uses the same index rule as GetData. For example, id 4 reads index 3 and returns
	/// "Broken_Sword".
	/// </summary>
	public static string GetIconName(int id)
	{
		return list[id-1].iconName;
	}

	public struct Data
	{
		public int id;
		public string iconName;

		public Data(int id, string iconName)
		{
			this.id = id;
			this.iconName = iconName;
		}
	}
}
