/*
 * Declares a singleton menu type with no members of its own.
 */
using UnityEngine;

public class RankingMenu : MenuBaseSingleton<RankingMenu>
{
}
