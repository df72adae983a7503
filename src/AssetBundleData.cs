/*
 * Holds a table from bundle URL to its parsed CRC value and rebuilds that table from a list or
 * array of URL entries.
 */
using System.Collections.Generic;
using System.Collections;
using LitJson.CalreTo;
using System;

public static class AssetBundleData
{
    /// <summary>
    /// バンドルファイル名ハッシュ
    /// </summary>
    public static Hashtable BundleHashTbl = new Hashtable();

    public static void CheckAndUpdateBundleHashTbl(List<UrlContainer> url_list)
    {
        if (url_list != null)
        {
            CheckAndUpdateBundleHashTbl(url_list.ToArray());
        }
    }

    public static void CheckAndUpdateBundleHashTbl(UrlContainer[] url_list)
    {
        // A null or empty list keeps the previous table; any non-empty list replaces its whole
        // content.
        if (url_list != null && url_list.Length > 0)
        {
            BundleHashTbl.Clear();
            Array.ForEach(
                url_list,
                (url) =>
                {
                    // Add throws on a repeated URL and uint.Parse throws on a non-numeric crc, and
                    // entries added before the throw stay; for example a crc of "4021" is stored
                    // as 4021u.
                    BundleHashTbl.Add(url.url, uint.Parse(url.crc));
                }
            );
        }
    }
}
