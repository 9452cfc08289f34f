/*
 * Declares three serializable enums: obstacle kinds, menu screens and shop boost actions.
 */
using UnityEngine;

[System.Serializable]
public enum ObstacleType
{
	/// <summary>
	/// Starting at 1 makes Bricks 2 through Hydrant 12, so zero matches no obstacle.
	/// </summary>
	Barrel = 1,
	Bricks,
	Banana,
	Cone,
	Oil,
	Pipes,
	RedPipes,
	Tree,
	LowTree,
	Trashcan,
	Mailbox,
	Hydrant
}

[System.Serializable]
public enum SMENU
{
	menu_main,
	menu_shop_boosts,
	menu_shop_earncoins,
	menu_shop_buy,
	menu_credits,
	menu_options,
	menu_moregames
}

[System.Serializable]
public enum SACTIONS
{
	/// <summary>
	/// Being first, shop_none is 0, the default value.
	/// </summary>
	shop_none,
	shop_boosts_slowtime,
	shop_boosts_plane,
	shop_boosts_headstart,
	shop_boosts_megaheadstart
}
