// Stand-in for the framework's service call and dictionaries, and for the back-end server:
// the server answers in process from server.json, copied to the output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HSUCF.WPF.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lorrolor.Common.Core
{
    public class BizService { }

    public static class ServiceCall
    {
        public static TResp SyncSend<TReq, TResp>(int messageType, TReq request)
        {
            return JsonConvert.DeserializeObject<TResp>(BizServer.Answer(messageType, JsonConvert.SerializeObject(request)));
        }
    }

    /// <summary>后台服务的替身</summary>
    public static class BizServer
    {
        public static readonly JObject Data = JObject.Parse(File.ReadAllText(
            Path.Combine(Path.GetDirectoryName(typeof(BizServer).Assembly.Location), "server.json")));

        public static IEnumerable<JObject> Securities { get { return Data["securities"].Children<JObject>(); } }

        public static string Answer(int messageType, string request)
        {
            JObject req = JObject.Parse(request);
            Func<string, int> arg = name => (int)req[name];
            var rows = Data["yields"].Children<JObject>().Select(y =>
            {
                var row = (JObject)y.DeepClone();
                row.Merge(Securities.First(s => (int)s["security_id"] == (int)y["security_id"]));
                return row;
            });
            if (messageType == 5350502)
                return (rows.FirstOrDefault(r => (int)r["security_id"] == arg("security_id") && (int)r["date_price"] == arg("date_price")) ?? new JObject()).ToString();
            if (messageType != 5350501)
                throw new NotSupportedException(messageType.ToString());

            Func<JObject, string, bool> match = (r, name) => arg(name) == 0 || (int)r[name] == arg(name);
            var list = rows.Where(r => (arg("date_price_begin") == 0 || (int)r["date_price"] >= arg("date_price_begin"))
                    && (arg("date_price_end") == 0 || (int)r["date_price"] <= arg("date_price_end"))
                    && match(r, "market_no") && match(r, "security_id")
                    && ((decimal)req["fund_yield"] == 0 || (decimal)r["fund_yield"] == (decimal)req["fund_yield"]))
                .OrderBy(r => (int)r["date_price"]).ThenBy(r => (string)r["security_code"]).ToList();
            return new JObject(
                new JProperty("rows", new JArray(list.Skip(arg("begin")).Take(arg("rows")))),
                new JProperty("row_count", list.Count)).ToString();
        }
    }

    public static class FaDictionary
    {
        public static List<SelectItem> GetDictList(string dictNo)
        {
            return BizServer.Data["dicts"][dictNo].ToObject<List<SelectItem>>();
        }

        /// <summary>该资产类别的证券所在的交易市场</summary>
        public static List<SelectItem> GetMarketNo(int assetType)
        {
            return GetDictList("DA0010").Where(m => BizServer.Securities.Any(s =>
                (int)s["asset_type"] == assetType && (string)s["market_no"] == m.Value)).ToList();
        }

        /// <summary>证券，市场为 0 表示任意市场；没有时为 null</summary>
        public static SelectItem GetSecurity(int marketNo, int securityId)
        {
            return BizServer.Securities.Where(s => (int)s["security_id"] == securityId
                && (marketNo == 0 || (int)s["market_no"] == marketNo)).Select(ToItem).FirstOrDefault();
        }

        internal static SelectItem ToItem(JObject security)
        {
            return new SelectItem { Value = (string)security["security_id"], Text = security["security_code"] + " " + security["security_name"] };
        }
    }

    /// <summary>证券候选：Type 1 按代码，2 按名称，3 两者</summary>
    public class SecuritySuggestionProvider : ISuggestionProvider
    {
        public string AssetTypes { get; set; }
        public int Type { get; set; }
        public string AssetEx2s { get; set; }

        public IEnumerable GetSuggestions(string filter)
        {
            string[] assetTypes = AssetTypes.Split(','), assetEx2s = AssetEx2s.Split(',');
            return BizServer.Securities.Where(s => assetTypes.Contains((string)s["asset_type"])
                && assetEx2s.Contains((string)s["asset_ex2"])
                && ((Type & 1) != 0 && ((string)s["security_code"]).Contains(filter)
                    || (Type & 2) != 0 && ((string)s["security_name"]).Contains(filter)))
                .Select(FaDictionary.ToItem).ToList();
        }
    }
}
