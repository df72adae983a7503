// Stand-in for the game's server: the battle data a quest start answers with (the client builds its battle
// from it): the party as battle cards, the enemies and bosses, and the map and formation in the Tiled-map XML
// that the client's TileMap reads (tilesets "MapAttr", "Point", "Touch", "Boss"; layers of the same names,
// "Point0" as a closed path; the formation's "Enemy" tileset and "EnemyWave<n>" layers).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LitJson.CalreTo;

namespace GameServer
{
	public static class BattleData
	{
		const int W = 20, H = 5, Tile = 128;
		const int AttrGid = 1, PointGid = 101, TouchGid = 301, BossGid = 401, EnemyGid = 1;

		static string Csv(int[,] cells)
		{
			// one line of values: the client compares each value with "0" as it stands, so no line breaks
			var sb = new StringBuilder();
			for (int y = 0; y < cells.GetLength(1); y++)
			{
				for (int x = 0; x < cells.GetLength(0); x++)
				{
					sb.Append(cells[x, y]);
					if (x < cells.GetLength(0) - 1 || y < cells.GetLength(1) - 1) sb.Append(',');
				}
			}
			return sb.ToString();
		}

		static string Layer(string name, int[,] cells)
		{
			return "\t<layer name=\"" + name + "\" width=\"" + cells.GetLength(0) + "\" height=\"" + cells.GetLength(1) + "\">\n\t\t<data encoding=\"csv\">" + Csv(cells) + "</data>\n\t</layer>\n";
		}

		static string Head(int w, int h)
		{
			return "<map version=\"1.0\" orientation=\"orthogonal\" width=\"" + w + "\" height=\"" + h + "\" tilewidth=\"" + Tile + "\" tileheight=\"" + Tile + "\">\n";
		}

		/// <summary>The battlefield: a lane of W×H tiles, the party's start tiles on the left, the marching path
		/// round the middle rows, and the bosses at the right end.</summary>
		public static string MapXml(int bosses)
		{
			var attr = new int[W, H];
			var point = new int[W, H];
			var touch = new int[W, H];
			var boss = new int[W, H];
			for (int x = 0; x < W; x++)
				for (int y = 0; y < H; y++)
					attr[x, y] = AttrGid;
			// a closed path, in gid order: top left, top right, bottom right, bottom left
			point[1, 1] = PointGid; point[W - 2, 1] = PointGid + 1; point[W - 2, H - 2] = PointGid + 2; point[1, H - 2] = PointGid + 3;
			// its peaks (gids from 50 on in the "Point" tileset): the corners a unit that meets the path's outline walks round
			point[0, 0] = PointGid + 50; point[W - 1, 0] = PointGid + 51; point[W - 1, H - 1] = PointGid + 52; point[0, H - 1] = PointGid + 53;
			for (int y = 1; y < H - 1; y++)
				for (int x = 0; x < 3; x++)
					touch[x, y] = TouchGid;
			for (int i = 0; i < bosses; i++) boss[W - 2, Math.Min(H - 2, 1 + i)] = BossGid + i;
			return Head(W, H)
				+ "\t<tileset firstgid=\"" + AttrGid + "\" name=\"MapAttr\" tilewidth=\"" + Tile + "\" tileheight=\"" + Tile + "\"/>\n"
				+ "\t<tileset firstgid=\"" + PointGid + "\" name=\"Point\" tilewidth=\"" + Tile + "\" tileheight=\"" + Tile + "\"/>\n"
				+ "\t<tileset firstgid=\"" + TouchGid + "\" name=\"Touch\" tilewidth=\"" + Tile + "\" tileheight=\"" + Tile + "\"/>\n"
				+ "\t<tileset firstgid=\"" + BossGid + "\" name=\"Boss\" tilewidth=\"" + Tile + "\" tileheight=\"" + Tile + "\"/>\n"
				+ Layer("MapAttr", attr) + Layer("Point0", point) + Layer("Touch", touch) + Layer("Boss", boss)
				+ "</map>\n";
		}

		/// <summary>The enemy waves: wave n holds enemies of the kinds (indexes into the enemy list) given.</summary>
		public static string FormationXml(int kinds, int waves)
		{
			var sb = new StringBuilder();
			sb.Append(Head(W, H));
			sb.Append("\t<tileset firstgid=\"" + EnemyGid + "\" name=\"Enemy\" tilewidth=\"" + Tile + "\" tileheight=\"" + Tile + "\"/>\n");
			for (int wave = 0; wave < waves; wave++)
			{
				var cells = new int[W, H];
				int x = 8 + wave * 4;
				for (int y = 1; y < H - 1; y++) cells[x + (y % 2), y] = EnemyGid + (wave + y) % Math.Max(1, kinds);
				sb.Append(Layer("EnemyWave" + wave, cells));
			}
			sb.Append("</map>\n");
			return sb.ToString();
		}

		/// <summary>A card of the party (or the supporter's) as the battle reads it.</summary>
		public static UserBattleCardContainer BattleCard(UserDetailCardContainer c)
		{
			var b = new UserBattleCardContainer();
			Master.CopyCard(c, b);
			b.user_card_id = c.user_card_id;
			b.user_id = c.user_id;
			b.level = c.level;
			b.elementRed = b.elementBlue = b.elementGreen = b.elementYellow = b.elementPurple = 100;
			b.damageType = 0;
			bool ranged = c.army_type == 2 || c.army_type == 4;
			b.moveSpeed = 2.0f + (c.army_type == 3 ? 0.5f : 0f);
			b.attackSpeed = 2f;
			b.attackRange = ranged ? 240f : 60f;
			b.searchRange = 0;
			b.bulletID = ranged ? 0 : -1;
			b.bulletHitRange = 16f;
			b.objectHitRange = 32f;
			b.priorityOffset = 16f;
			b.iconOffset = 32f;
			b.summonEffectOffsetY = -27f;
			b.hitEffectOffsetY = -5f;
			b.blBulletRotateType = 1;
			b.blObjectHitRange = 32f;
			b.blMoveSpeed = 15f;
			b.blMoveMaxSpeed = 15f;
			b.blStartEffectID = b.blTrackEffectID = b.blSubTrackEffectID = b.blEndEffectID = -1;
			b.damage_rate = 10f + 5f * c.rarity;
			b.recovery_rate = 0;
			b.atk_count = 1;
			b.eff_type = 2;
			b.range_type = 1;
			b.skill_cost = 100;
			b.cutin_type = 0;
			b.finish_type = -1;
			b.rangeWid = 300f;
			b.rangeHei = 300f;
			b.eff_id = 1;
			b.eff_sub_id = -1;
			b.eff_unit_id = 1;
			b.eff_unit_sub_id = -1;
			b.eff_alpha = 1f;
			b.last_atk = c.last_atk;
			b.last_def = c.last_def;
			b.last_hp = c.last_hp;
			b.help_time = 0;
			return b;
		}

		static readonly string[] EnemyNames = { "ゴブリン", "スケルトン", "アーマー" };
		static readonly int[] EnemyImages = { 32, 45, 49 };

		/// <summary>The enemy kinds of a quest of the given level (goblin, skeleton, armour: the three the clear counts).</summary>
		public static List<EnemyContainer> Enemies(int lv, int seed)
		{
			var list = new List<EnemyContainer>();
			for (int i = 0; i < 3; i++)
			{
				// a first quest (lv 4) is won by a new player's party; they grow with the square of the level
				int hp = 10 * lv * lv + 40 * i, atk = 2 * lv * lv + 5 * i, def = lv * lv + 5 * i;
				list.Add(new EnemyContainer
				{
					drop_sp = 10, drop_money = 20 + 5 * lv, drop_orb = 0, level = lv, id = i + 1, cardno = EnemyImages[i], name = EnemyNames[i], disp_name = "",
					army_type = i, enemy_kind = i, critical = 0, base_hp = hp, base_attack = atk, base_defense = def, growth_hp = 10, growth_attack = 10,
					growth_defense = 10, player_attack = 0, elementType = (seed + i) % 5, elementRed = 100, elementBlue = 100, elementGreen = 100,
					elementYellow = 100, elementPurple = 100, moveSpeed = 2.0f, attackSpeed = 1.2f, attackRange = 60, bulletID = -1, bulletHitRange = 16f,
					objectHitRange = 32f, priorityOffset = 16f, iconOffset = 32f, hpBarOffset = -64f, special_enemy_type = 0, additional_type = 0,
					sub = 0, blStartEffectID = -1, blTrackEffectID = -1, blSubTrackEffectID = -1, blEndEffectID = -1, skill_damage_rate = 1f,
					last_hp = hp, last_atk = atk, last_def = def, is_rare = 0, damageType = 0, searchRange = 0
				});
			}
			return list;
		}

		public static List<BossContainer> Bosses(int lv, int seed, int hpScale = 1)
		{
			int hp = 50 * lv * lv * hpScale, atk = 5 * lv * lv;
			return new List<BossContainer>
			{
				new BossContainer
				{
					drop_sp = 0, drop_money = 100 + 20 * lv, drop_orb = 0, level = lv, add_level = 0, id = 1, cardno = 0, name = "グリフォン",
					army_type = 7, enemy_kind = 3, critical = 0, base_hp = hp, base_attack = atk, base_defense = 3 * lv * lv,
					growth_hp = 10, growth_attack = 10, growth_defense = 10, player_attack = 0, anger_attack = 100 + 10 * lv, anger_hp = 70,
					anger_probability = 0, anger_wid = 300f, anger_hei = 100f, move_time = 3f, wait_time = 5f, push_power = 15f, anger_push_power = 20f,
					elementType = seed % 5, elementRed = 100, elementBlue = 100, elementGreen = 100, elementYellow = 100, elementPurple = 100,
					moveSpeed = 1.5f, attackSpeed = 4f, attackRange = 240, bulletID = -1, bulletHitRange = 32f, objectHitRange = 64f,
					priorityOffset = 16f, iconOffset = 32f, hpBarOffset = -32f, drawOffset = -100f, sub = 0,
					blStartEffectID = -1, blTrackEffectID = -1, blSubTrackEffectID = -1, blEndEffectID = -1
				}
			};
		}
	}
}
