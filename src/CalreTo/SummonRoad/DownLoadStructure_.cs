/*
 * Defines three response shapes with identical bodies, each holding one list of UrlContainer
 * items. ToString writes that list under the url_list key, and each class reads JSON through the
 * same Parse pair used elsewhere in this namespace: text into JsonData via JsonMapper.ToObject,
 * then Create<T> with a null argument. Only the class name, and so the type Parse returns,
 * differs.
 */
using System.Linq;
using System.Collections.Generic;
using Ionic.Zip;

namespace CalreTo.SummonRoad
{
    /// <summary>
    /// ToString needs UrlList to be non-null; an empty list writes {"url_list":[]}.
    /// </summary>
    public class GetDownloadUrlListResponse
    {
        public GetDownloadUrlListResponse() {}
        public List<LitJson.CalreTo.UrlContainer> UrlList { get; set; }

        public override string ToString()
        {
            var properties = new []{
                "\"url_list\":[" + string.Join(",", UrlList.Select(i => i.ToJson()).ToArray()) + "]"
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static GetDownloadUrlListResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static GetDownloadUrlListResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<GetDownloadUrlListResponse>(null);
        }
    }
    /// <summary>
    /// Has the same body and output as GetDownloadUrlListResponse, but is a separate type, so the
    /// two are not assignable to each other.
    /// </summary>
    public class GetDownloadUrlListExResponse
    {
        public GetDownloadUrlListExResponse() {}
        public List<LitJson.CalreTo.UrlContainer> UrlList { get; set; }

        public override string ToString()
        {
            var properties = new []{
                "\"url_list\":[" + string.Join(",", UrlList.Select(i => i.ToJson()).ToArray()) + "]"
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static GetDownloadUrlListExResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static GetDownloadUrlListExResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<GetDownloadUrlListExResponse>(null);
        }
    }
    /// <summary>
    /// Has the same url_list body again; with items A and B, ToString gives {"url_list":[A,B]}.
    /// </summary>
    public class GetFirstDownloadUrlListResponse
    {
        public GetFirstDownloadUrlListResponse() {}
        public List<LitJson.CalreTo.UrlContainer> UrlList { get; set; }

        public override string ToString()
        {
            var properties = new []{
                "\"url_list\":[" + string.Join(",", UrlList.Select(i => i.ToJson()).ToArray()) + "]"
            };
            return "{" + string.Join(",", properties) + "}";
        }
        
        public static GetFirstDownloadUrlListResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        public static GetFirstDownloadUrlListResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<GetFirstDownloadUrlListResponse>(null);
        }
    }
}
