/*
 * Loads one texture for the layout system from a local file, an asset bundle, a card bundle or the
 * web, as chosen from the element's attributes. loadResource is a coroutine that moves Progress
 * from CREATE through BEGIN to SUCCESS or ERROR. Callers poll isLoad to learn whether a pass
 * should start: it is true before the first pass and after a failed web attempt that still has
 * retries left. Web textures are cached on disk with their leading bytes XOR-masked, and the mask
 * is undone on read. The loaded object stays in Resource until destroy releases it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class XUIResource
{
    /// <summary>
    /// Size of each chunk fed into the inflater, about 1 MB per pass.
    /// </summary>
    const int DECOMPRESS_BUF_SIZE = 1024000;

    const int RETRY_COUNT = 3;

    public enum PROGSTAT { CREATE, BEGIN, WAIT, SUCCESS, ERROR }
    public PROGSTAT Progress;

    public enum TYPE { LOCAL, WEB, WEB_COMPRESS, BUNDLE, BUNDLE_CARD}
    public TYPE Type = TYPE.WEB;

    public enum QUARITY { LOW, MIDDLE, HIGH }
    public QUARITY Quarity = QUARITY.HIGH;

    public object Resource;
    public bool NoCache;
    public bool NoDelete;

    public int Retry = RETRY_COUNT;
    public bool IsRetry;

    public bool IsCompress;

    /// <summary>
    /// XOR mask over the first bytes of each cached file; applying it twice restores the data, so
    /// the same loop masks on save and unmasks on load.
    /// </summary>
    static byte[] CRYPT_RESOURCE_BYTES = {0x01, 0x02, 0x03, 0x04};

    public XUIResource()
    {
        this.Progress = PROGSTAT.CREATE;
    }

    public static XUIResource getInstance(XUIElement obj)
    {
        var res = new XUIResource();

        // A missing resource_type means web; an unrecognized value keeps the default WEB type
        // without reading the web options, so compress, nocache and the rest stay false.
        if (obj.ContainsKey("resource_type") && ((string)obj["resource_type"]).Equals("local"))
        {
            res.Type = TYPE.LOCAL;
        }
        else if (obj.ContainsKey("resource_type") && ((string)obj["resource_type"]).Equals("bundle_card"))
        {
            res.Type = TYPE.BUNDLE_CARD;
        }
        else if (!(obj.ContainsKey("resource_type")) || ((string)obj["resource_type"]).Equals("web"))
        {
            res.Type = TYPE.WEB;

            res.IsCompress = obj.ContainsKey("compress") && ((string)obj["compress"]).Equals("true");
            // Any quarity other than low, including none at all, picks HIGH.
            res.Quarity = obj.ContainsKey("quarity") && ((string)obj["quarity"]).Equals("low") ? QUARITY.LOW : QUARITY.HIGH;
            res.NoCache = obj.ContainsKey("nocache") && ((string)obj["nocache"]).Equals("true");
            res.NoDelete = obj.ContainsKey("nodelete") && ((string)obj["nodelete"]).Equals("true");
        }

        return res;
    }

    public IEnumerator loadResource(string path)
    {
        Progress = PROGSTAT.BEGIN;

        if (this.Type == TYPE.LOCAL)
        {
            var local_path = "file://" + Application.dataPath +
                "/AssetBundleMaterial/" + path;

            var www = new WWW(local_path);

            yield return www;

            if (string.IsNullOrEmpty(www.error) &&
                null != www.bytes)
            {
                // LoadImage replaces this 4x4 size and content with those of the decoded image.
                this.Resource = new Texture2D(4, 4, TextureFormat.ARGB32, false);
                (this.Resource as Texture2D).LoadImage(www.bytes);
            }

            // Set even when the request fails, with Resource left null, so local loads are never
            // retried.
            Progress = PROGSTAT.SUCCESS;
        }
        else if (Type == TYPE.BUNDLE)
        {
            // Load and Get are called without a yield, so this branch completes within the same
            // step.
            var bd_idx = Global.assetBundleManager.Load(path);

            this.Resource = Global.assetBundleManager.Get(bd_idx);

            Progress = PROGSTAT.SUCCESS;
        }
        else if (Type == TYPE.BUNDLE_CARD)
        {
            AssetBundleObjects assetbundle = null;

            AssetBundleLoadAuto load_auto =
                (UnityEngine.Object.Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto")) as AssetBundleLoadAuto);

            // Runs when the bundle finishes loading; an asset without a texture component still
            // ends in SUCCESS, with Resource unset.
            Action<UnityEngine.Object> complete = (asset) =>
            {
                GameObject card_go = asset as GameObject;

                var uitex = card_go.GetComponent<UITexture>();

                if (uitex == null)
                {
                    Progress = PROGSTAT.SUCCESS;
                    return;
                }

                this.Resource = uitex.mainTexture;

                assetbundle = null;

                Progress = PROGSTAT.SUCCESS;
            };

            // For card bundles, path is a numeric card id that gets mapped to an image URL.
            string card_path = Global.GetMImageUrl(Int32.Parse(path));

            // WAIT keeps isLoad false while the bundle streams in.
            Progress = PROGSTAT.WAIT;

            assetbundle = load_auto.LoadStart(card_path, complete);

            // Progress is set to SUCCESS by the callback, after Resource is filled.
        }
        else if (Type == TYPE.WEB ||
                 Type == TYPE.WEB_COMPRESS)
        {
            IsRetry = false;

            var temp_path = XUICache.getCacheHttpPath();

            // The cache mirrors the request path under the cache root, so ui/a.png lands at
            // root/ui/a.png; path must contain a slash, because Substring(0, -1) throws.
            var fname_i = path.LastIndexOf("/");
            var cache_dir = temp_path + "/" + path.Substring(0, fname_i);
            var cache_path = temp_path + "/" + path;


            // The cached copy is used only when the file exists, NoCache is off and deleteCache
            // returns false for it.
            if (File.Exists(cache_path) && !NoCache && false == XUICache.deleteCache(cache_path))
            {
                var buf = XUICache.LoadCacheBytes(cache_path);

                for (int i = 0; i < CRYPT_RESOURCE_BYTES.Length; ++i)
                {
                    buf[i] ^= CRYPT_RESOURCE_BYTES[i];
                }

                if (Type == TYPE.WEB_COMPRESS)
                {
                    buf = this._decompress(buf);
                }

                this.Resource = new Texture2D(4, 4, TextureFormat.ARGB32, false);
                (this.Resource as Texture2D).LoadImage(buf);

                Debug.Log("XUIResource : loadResource : load from cache : " + cache_path);

                Progress = PROGSTAT.SUCCESS;
            }
            else
            {
                // On a cache miss the texture is fetched over the network.
                var web_path = dataContainer.XUIResourceURL + "/summonroad_data/layout/XUI/" + path;

                var www = new WWW(web_path);

                yield return www;

                if (string.IsNullOrEmpty(www.error) &&
                    null != www.bytes)
                {
                    // Low quality requests a 16-bit ARGB4444 texture instead of a 32-bit ARGB32
                    // one.
                    if (Quarity == QUARITY.LOW)
                    {
                        this.Resource = new Texture2D(4, 4, TextureFormat.ARGB4444, false);
                    }
                    else
                    {
                        this.Resource = new Texture2D(4, 4, TextureFormat.ARGB32, false);
                    }

                    var buf = www.bytes;

                    if (Type == TYPE.WEB_COMPRESS)
                    {
                        buf = this._decompress(buf);
                    }

                    (this.Resource as Texture2D).LoadImage(buf);

                    (this.Resource as Texture2D).wrapMode = TextureWrapMode.Clamp;

                    // Masking runs after LoadImage, so the texture is built from unmasked bytes;
                    // the cache file keeps the payload as downloaded, still compressed if it was.
                    var wbuf = www.bytes;

                    for (int i = 0; i < CRYPT_RESOURCE_BYTES.Length; ++i)
                    {
                        wbuf[i] ^= CRYPT_RESOURCE_BYTES[i];
                    }

                    XUICache.saveCacheBytes(cache_path, wbuf);

                    Debug.Log("XUIResource : loadResource : load from web : " + web_path);

                    Progress = PROGSTAT.SUCCESS;
                }
                else
                {
                    // Each failure with retries left sets ERROR and IsRetry, so isLoad asks for
                    // another pass. With Retry at 3 that allows four attempts; after the fourth
                    // failure Progress becomes SUCCESS with Resource unset.
                    if (Retry > 0)
                    {
                        Debug.Log("XUIResource : loadResource : load retry : " + web_path);

                        IsRetry = true;

                        --Retry;

                        Progress = PROGSTAT.ERROR;
                    }
                    else
                    {
                        Progress = PROGSTAT.SUCCESS;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads the source in DECOMPRESS_BUF_SIZE chunks and writes them into a decompressing
    /// ZlibStream, which inflates them into decompStream; a chunk shorter than the buffer ends the
    /// loop. GetBuffer returns the whole backing array of decompStream, which can be longer than
    /// the bytes written.
    /// </summary>
    byte[] _decompress(byte[] _src)
    {
        var srcStream = new MemoryStream(_src);
        var decompStream = new MemoryStream();
        // The true flag leaves decompStream open after the zlib stream is done with it.
        var zlibStream = new Ionic.Zlib.ZlibStream(decompStream, Ionic.Zlib.CompressionMode.Decompress, true);
        byte[] tmpBuf = new byte[DECOMPRESS_BUF_SIZE];

        while (true)
        {
            var len = srcStream.Read(tmpBuf, 0, tmpBuf.Length);

            if (len < 0) { break; }

            zlibStream.Write(tmpBuf, 0, len);

            if (len < DECOMPRESS_BUF_SIZE) { break; }
        }

        zlibStream.Flush();

        return decompStream.GetBuffer();
    }

    public void destroy()
    {
        // Resource must be a Texture2D or null, since the cast throws on any other type.
        UnityEngine.Object.Destroy((Texture2D)this.Resource);
    }

    /// <summary>
    /// True means loadResource should be started: either no pass has run yet, or a web pass failed
    /// and still has retries left.
    /// </summary>
    public bool isLoad()
    {
        if (Progress.Equals(PROGSTAT.CREATE))
        {
            return true;
        }

        if (IsRetry && Progress.Equals(PROGSTAT.ERROR))
        {
            return true;
        }

        return false;
    }
}
