/*
 * Plain data records for a menu: tabs with their images and atlases, pages mapped to prefab paths
 * or to a URL and inner page, and entries keyed by id with an optional group key. Each is a set of
 * public fields with no behaviour.
 */
using System.Xml.Serialization;

namespace LotoMenuDataContainers
{
	public class LotoTab
	{
		public int id;								//タブID
		public string tabName;						// タブ名
		public string onImage;						// アクティブ画像
		public string offImage;						// 非アクティブ画像
		public string closeImage;
		public string atlas;						// アトラスファイル名
		public string deco;							// 装飾アトラスファイル名
		public int weight;							// 表示Index
	};

	public class LotoPrefab
	{
		public int id;								// ページID
		public string path;							// プレハブパス
	};

	public class LotoWebView
	{
		public int id;								// ページID
		public string url;							// ブラウザで開くURL
		public int page;							// 内部ページ
	};

	public class LotoData
	{
		public int id;								// ゲーム内でのアクセスに使う
		public int type;

		/// <summary>
		/// Value of groupId for an entry that belongs to no group.
		/// </summary>
		public const int NO_GROUP = -1;
		public int groupId;									// id以外に使い回すキー
	}
}
