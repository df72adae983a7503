using UnityEngine;
using System;
using System.IO;

public static class XUICache
{
	/// <summary>
	/// キャッシュデータ削除する日数経過
	/// </summary>
	private const int DELETE_CACHE_DAY = 14;
	/// <summary>
	/// キャッシュ削除
	/// </summary>
	/// <returns><c>true</c>, if delete cache was deleted, <c>false</c> otherwise.</returns>
	public static bool deleteCache(string path)
	{
		// ファイル存在確認
		if ( !File.Exists(path) ) { return false; }

		// 最終更新日を取得
		DateTime t1 = File.GetLastWriteTime(path);
		DateTime t2 = DateTime.Now;
		TimeSpan span = t2 - t1;
		// TimeSpan.Days truncates, so a file aged 13 days 23 hours counts as 13 and is kept.
		if ( span.Days < DELETE_CACHE_DAY ) { return false; }

		// Only IOException is turned into false; other exceptions, such as a permission error,
		// reach the caller.
		try {
			File.Delete(path);
			Debug.Log("XUICache : deleteCache : deleted : " + path);
		} catch (IOException e) {
			Debug.Log(e);
			return false;
		}

		return true;
	}
	/// <summary>
	/// キャッシュ先パス取得
	/// </summary>
	/// <returns>The cache http path.</returns>
	public static string getCacheHttpPath()
	{
		return "file://" + Application.temporaryCachePath;
	}
	/// <summary>
	/// キャッシュ先パス取得
	/// </summary>
	/// <returns>The cache file path.</returns>
	public static string getCacheFilePath()
	{
		return Application.temporaryCachePath;
	}
	/// <summary>
	/// 受け取ったデータをパスへ保存
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="data">Data.</param>
	public static void saveCacheBytes(string path, byte[] data)
	{
		// フォルダが無い時は作る
		int n = path.LastIndexOf( "/" );
		// Only '/' counts as a separator; a path without one returns without writing.
		if ( n.Equals(-1) )
		{
			return;
		}
		string folderPath = path.Substring(0, n);
		if ( !Directory.Exists(folderPath) )
		{
			Directory.CreateDirectory(folderPath);
		}

		// ファイルがあったらデリート
		if ( File.Exists(path) ) {
			// OpenOrCreate does not truncate, so without this delete a shorter write would leave
			// the old file's trailing bytes.
			File.Delete(path);
		}
		
		// 保存処理
		try {
			FileStream writer = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None, 40960);
			BinaryWriter bw = new BinaryWriter(writer);
			bw.Write(data);
			bw.Close();
		} catch (Exception e) {
			Debug.Log(e);
		}
	}
	/// <summary>
	/// 受け取った文字列をパスへ保存
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="data">Data.</param>
	public static void saveCacheString(string path, string data)
	{
		byte[] saveData = System.Text.Encoding.UTF8.GetBytes(data);
		saveCacheBytes(path, saveData);
	}

	/// <summary>
	/// pathからデータを読み込みしてデータ返す
	/// </summary>
	/// <returns>The cache.</returns>
	/// <param name="path">Path.</param>
	public static byte[] LoadCacheBytes(string path)
	{
		// A missing file gives an empty array here, whereas LoadCacheString returns null.
		if ( !File.Exists(path) ) { return new byte[0]; }

		byte[] loaded_data = null;
		FileStream reader = new FileStream( path, FileMode.Open, FileAccess.Read );
		int dataLength = ( int ) reader.Length;
		BinaryReader br = new BinaryReader(reader);
		loaded_data = br.ReadBytes(dataLength);
		br.Close();

		return loaded_data;
	}
	/// <summary>
	/// pathからデータを読み込みしてデータ返す
	/// </summary>
	/// <returns>The cache.</returns>
	/// <param name="path">Path.</param>
	public static string LoadCacheString(string path)
	{
		if ( !File.Exists(path) ) { return null; }
		
		byte[] loaded_data = null;
		FileStream reader = new FileStream( path, FileMode.Open, FileAccess.Read );
		int dataLength = ( int ) reader.Length;
		BinaryReader br = new BinaryReader(reader);
		loaded_data = br.ReadBytes(dataLength);
		br.Close();
		
		return System.Text.Encoding.UTF8.GetString(loaded_data);
	}
}
