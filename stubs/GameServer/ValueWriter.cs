// Stand-in for the game's server (not the real server): writes answer values in the form that
// Server.Values.stringToObject reads (see wire.md). An empty dictionary is "[]", never "{}".
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public static class ValueWriter
    {
        // {"Key":"value",...}; "[]" when empty.
        public static string Dict(IEnumerable<KeyValuePair<string, string>> dict)
        {
            if (dict == null || !dict.Any()) return "[]";
            return "{" + string.Join(",", dict.Select(p => "\"" + p.Key + "\":\"" + p.Value + "\"")) + "}";
        }

        // [{...},{...}] without a trailing comma; "[]" when empty.
        public static string List(IEnumerable<IEnumerable<KeyValuePair<string, string>>> list)
        {
            return "[" + string.Join(",", list.Select(Dict)) + "]";
        }

        // {"Helmet":{...},"Shoulders":[],...}
        public static string DictOfDicts(IEnumerable<KeyValuePair<string, Dictionary<string, string>>> dicts)
        {
            return "{" + string.Join(",", dicts.Select(p => "\"" + p.Key + "\":" + Dict(p.Value))) + "}";
        }

        // A plain number.
        public static string Number(long n)
        {
            return n.ToString();
        }
    }
}
