// Stand-in for the game's server (not the real server): an HTTP listener on 127.0.0.1 that reads
// the form field request78bt (LitJson text of Server.JsonRequest) and answers every request the
// client sends with a Server.JsonResponse, from the in-memory GameState.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LitJson;

namespace GameServer
{
    public class StandInServer
    {
        private readonly HttpListener listener;
        private readonly Thread loop;

        public string Url { get; private set; }
        public GameState State { get; private set; }

        private StandInServer(HttpListener listener, string url)
        {
            this.listener = listener;
            Url = url;
            State = new GameState
            {
                CooldownSeconds = EnvInt("GAME_SERVER_COOLDOWN", 5),
                ApPeriodSeconds = EnvInt("GAME_SERVER_AP_PERIOD", 60),
            };
            loop = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
            loop.Start();
        }

        // Listens on http://127.0.0.1:PORT/ ; port 0 takes a free one.
        public static StandInServer Start(int port = 0)
        {
            for (int attempt = 0; ; attempt++)
            {
                int p = port != 0 ? port : FreePort();
                string url = "http://127.0.0.1:" + p + "/";
                var l = new HttpListener();
                l.Prefixes.Add(url);
                try
                {
                    l.Start();
                    return new StandInServer(l, url);
                }
                catch (HttpListenerException)
                {
                    l.Close();
                    if (port != 0 || attempt >= 10) throw;
                }
            }
        }

        public void Stop()
        {
            try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
        }

        internal static int EnvInt(string name, int fallback)
        {
            int v;
            return int.TryParse(Environment.GetEnvironmentVariable(name), out v) && v >= 0 ? v : fallback;
        }

        private static int FreePort()
        {
            var t = new TcpListener(IPAddress.Loopback, 0);
            t.Start();
            int p = ((IPEndPoint)t.LocalEndpoint).Port;
            t.Stop();
            return p;
        }

        private void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                Task.Run(() => Serve(ctx));
            }
        }

        private void Serve(HttpListenerContext ctx)
        {
            try
            {
                string body;
                if (ctx.Request.HttpMethod == "POST")
                {
                    string form;
                    using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) form = reader.ReadToEnd();
                    body = Answer(FormField(form, "request78bt"));
                    ctx.Response.ContentType = "application/json; charset=utf-8";
                }
                else
                {
                    body = "OK"; // CheckInternetAccess only wants a 200.
                    ctx.Response.ContentType = "text/plain";
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                ctx.Response.StatusCode = 200;
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception)
            {
                try { ctx.Response.Abort(); } catch (Exception) { }
            }
        }

        private static string FormField(string form, string name)
        {
            foreach (var pair in form.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0 && WebUtility.UrlDecode(pair.Substring(0, eq)) == name)
                    return WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return null;
        }

        // ---- the answer -------------------------------------------------------------------

        private class Refusal : Exception
        {
            public Refusal(string message) : base(message) { }
        }

        // A client that is out of step with the server gets Status -1: the client goes back to login.
        private class KickOut : Exception
        {
            public KickOut(string message) : base(message) { }
        }

        private class Reply
        {
            public string Values = "", Values2 = "", Values3 = "";
        }

        // Takes the request78bt text and gives the JSON text of the answer.
        private string Answer(string requestText)
        {
            int status = 1;
            string error = string.Empty;
            Reply reply;
            try
            {
                if (string.IsNullOrEmpty(requestText)) throw new Refusal("Empty request.");
                JsonData request = JsonMapper.ToObject(requestText);
                JsonData data = request["Data"];
                string page = (string)data["Page"];
                string option = (string)data["Option"];
                object values = ReadValues(data.ContainsKey("Values") ? data["Values"] : null);
                lock (State.Sync)
                {
                    reply = Dispatch(page + "." + option, values);
                }
            }
            catch (Refusal e)
            {
                status = -2; error = e.Message; reply = new Reply();
            }
            catch (KickOut e)
            {
                status = -1; error = e.Message; reply = new Reply();
            }
            catch (Exception e)
            {
                status = -2; error = "Bad request: " + e.GetType().Name; reply = new Reply();
            }
            try
            {
                return Write(status, error, reply);
            }
            catch (Exception e)
            {
                return Write(-2, "Bad answer: " + e.GetType().Name, new Reply());
            }
        }

        private static string Write(int status, string error, Reply reply)
        {
            return myJson.Json.SerializeObject(new Server.JsonResponse
            {
                Status = status,
                Error = error,
                VType = string.Empty,
                Values = reply.Values,
                Values2 = reply.Values2,
                Values3 = reply.Values3,
            });
        }

        // Data.Values is the text of Server.Values.objectToString; a quoted plain string is taken
        // as it is (so a name of digits stays a name), the rest goes through stringToObject.
        private static object ReadValues(JsonData v)
        {
            if (v == null) return null;
            string raw = v.IsString ? (string)v : v.ToJson();
            if (raw.Length >= 2 && raw[0] == '"' && raw[raw.Length - 1] == '"' && raw.IndexOf('"', 1) == raw.Length - 1)
                return raw.Substring(1, raw.Length - 2);
            return Server.Values.stringToObject(raw);
        }

        private Reply Dispatch(string request, object v)
        {
            DateTime now = DateTime.UtcNow;
            switch (request)
            {
                case "Registration.insert": return Register(List(v, 3));
                case "Login.check": return Login(v);
                case "Character.insert": return CreateCharacter(List(v, 2));
                case "CharacterFace.insert":
                    {
                        var d = Dict(v);
                        Char(Get(d, "charactername")).Face = new Dictionary<string, string>(d);
                        return new Reply();
                    }
                case "CharacterFast.handler": return CharacterHandler(Dict(v), now);
                case "InventoryFast.handler": return InventoryHandler(Dict(v));
                case "Inventory.insert": return MakeItem(Dict(v));
                case "Timelimit.get":
                    {
                        var l = List(v, 2);
                        var c = Char(l[0]);
                        if (l[1] == "actionPoint")
                            return new Reply { Values = ApTimer(c, now) };
                        if (!IsCooldown(l[1])) throw new Refusal("Unknown timer.");
                        return new Reply { Values = ValueWriter.Number(c.CooldownLeft(l[1], now)) };
                    }
                case "Timelimit.set":
                    {
                        var l = List(v, 2);
                        var c = Char(l[0]);
                        if (!IsCooldown(l[1])) throw new Refusal("Unknown timer.");
                        c.CooldownEnds[l[1]] = now.AddSeconds(State.CooldownSeconds);
                        return new Reply { Values = ValueWriter.Number(c.CooldownLeft(l[1], now)) };
                    }
                case "Pvp.get": return new Reply { Values = RankList(Char(Name(v))) };
                case "Pvp.change":
                    {
                        var c = Char(Name(v));
                        c.Bracket = Character.BracketOf(c.Level);
                        return new Reply { Values = RankList(c) };
                    }
                case "Pvp.add":
                    {
                        var l = List(v, 2);
                        Character winner = Char(l[0]), loser = Char(l[1]);
                        int moved = Math.Min(10, loser.Honor);
                        loser.Honor -= moved;
                        winner.Honor += moved;
                        winner.CountWin("pvp");
                        return new Reply { Values = ValueWriter.Dict(new Dictionary<string, string> { { "Winner", winner.Honor.ToString() }, { "Loser", loser.Honor.ToString() } }) };
                    }
                case "Quest.get": return new Reply { Values = QuestList(Char(Name(v))) };
                case "Quest.delete":
                    {
                        var l = List(v, 2);
                        var c = Char(l[0]);
                        if (c.Quests.RemoveAll(q => q.Id.ToString() == l[1]) == 0) throw new Refusal("No such quest.");
                        return new Reply { Values = QuestList(c) };
                    }
                case "LotteryWheel.get": return new Reply { Values = Spins(Char(Name(v))) };
                case "LotteryWheel.insert": return Lottery(Dict(v));
                case "Store.pay": return Pay(Dict(v));
                case "Payment.add":
                    {
                        var d = Dict(v);
                        var c = Char(Get(d, "charactername"));
                        int gold = Int(Get(d, "gold"));
                        if (gold < 0) throw new Refusal("Bad amount.");
                        c.Gold += gold;
                        return new Reply { Values = ValueWriter.Dict(new Dictionary<string, string> { { "Gold", c.Gold.ToString() } }) };
                    }
            }
            throw new Refusal("Unknown request " + request + ".");
        }

        // ---- reading the values -------------------------------------------------------------

        private static string[] List(object v, int count)
        {
            var l = v as string[];
            if (l == null || l.Length < count) throw new Refusal("Please fill in every field.");
            return l;
        }

        private static Dictionary<string, string> Dict(object v)
        {
            var d = v as Dictionary<string, string>;
            if (d == null) throw new Refusal("Bad request values.");
            return d;
        }

        private static string Name(object v)
        {
            if (v == null) throw new Refusal("No character name.");
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        private static string Get(Dictionary<string, string> d, string key)
        {
            string s;
            if (!d.TryGetValue(key, out s)) throw new Refusal("Missing " + key + ".");
            return s;
        }

        private static int Int(string s)
        {
            double d;
            if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) throw new Refusal("Not a number: " + s);
            return (int)Math.Round(d);
        }

        // Refuses an empty text, or one holding a character the value reader splits on.
        private static void CheckText(string s, string emptyMessage)
        {
            if (string.IsNullOrWhiteSpace(s)) throw new Refusal(emptyMessage);
            if (s.IndexOfAny(new[] { ',', ':', '"', '{', '}', '[', ']', ';', '#' }) >= 0)
                throw new Refusal("Please use no commas, colons, quotes, brackets, ; or #.");
        }

        private Character Char(string name)
        {
            var c = State.Find(name);
            if (c == null) throw new Refusal("No such character.");
            c.RefillActionPoints(DateTime.UtcNow, State.ApPeriodSeconds);
            return c;
        }

        private static bool IsCooldown(string kind)
        {
            return kind == "common" || kind == "dungeon" || kind == "pvp";
        }

        // ---- accounts and characters --------------------------------------------------------

        private Reply Register(string[] l)
        {
            string email = l[0], userName = l[1], password = l[2];
            foreach (var field in l.Take(3)) CheckText(field, "Please fill in every field.");
            if (State.FindAccount(userName) != null) throw new Refusal("This username is already taken.");
            State.Accounts.Add(new Account { Email = email, UserName = userName, Password = password });
            return new Reply();
        }

        private Reply Login(object v)
        {
            var l = v as string[];
            if (l == null || l.Length < 2 || l[0] == string.Empty || l[1] == string.Empty)
                throw new Refusal("Please fill in the username and the password.");
            foreach (var a in State.Accounts)
            {
                if (string.Equals(Server.Identifier.encode(Server.IdentifierType.SHA256, a.UserName), l[0], StringComparison.OrdinalIgnoreCase)
                    && Server.MyCryptography.encode(a.Password) == l[1])
                {
                    return new Reply
                    {
                        Values = ValueWriter.Dict(new Dictionary<string, string>
                        {
                            { "UserName", l[0] },
                            { "CharacterName", a.CharacterName ?? "null" },
                        })
                    };
                }
            }
            throw new Refusal("Wrong username or password.");
        }

        private Reply CreateCharacter(string[] l)
        {
            string name = l[0], userName = l[1];
            CheckText(name, "Please give a name.");
            if (State.Find(name) != null) throw new Refusal("This name is already taken.");
            if (State.FindAccount(userName)?.CharacterName != null) throw new KickOut("This account already has a character.");
            State.AddCharacter(name, userName);
            return new Reply();
        }

        private Reply CharacterHandler(Dictionary<string, string> d, DateTime now)
        {
            var c = Char(Get(d, "charactername"));
            switch (Get(d, "myswitch"))
            {
                case "get":
                    break;
                case "addAttribute":
                    {
                        string attribute = Get(d, "attribute"), value = Get(d, "value");
                        if (value == "commercial") { c.AddActionPoints(1); break; }
                        int amount = Int(value);
                        switch (attribute)
                        {
                            case "Level":
                                if (c.Level + amount < 1) throw new Refusal("Bad level.");
                                if (amount > 0) c.StatPoints += 5 * amount;
                                c.Level += amount;
                                break;
                            case "Xp": c.Xp = Add(c.Xp, amount, "experience"); break;
                            case "Gold": c.Gold = Add(c.Gold, amount, "gold"); break;
                            case "DungeonCoin": c.DungeonCoin = Add(c.DungeonCoin, amount, "dungeon coins"); break;
                            case "ActionPoint": c.ActionPoint = Math.Min(Character.MaxActionPoints, Add(c.ActionPoint, amount, "action points")); break;
                            case "PremiumActionPoint": c.PremiumActionPoint = Add(c.PremiumActionPoint, amount, "premium action points"); break;
                            default: throw new Refusal("Unknown attribute.");
                        }
                        break;
                    }
                case "addStat":
                    {
                        int str = Int(Get(d, "strength")), agi = Int(Get(d, "agility")), dex = Int(Get(d, "dexterity")),
                            sta = Int(Get(d, "stamina")), cri = Int(Get(d, "critic"));
                        if (str < 0 || agi < 0 || dex < 0 || sta < 0 || cri < 0) throw new Refusal("Bad stat amount.");
                        if (str + agi + dex + sta + cri > c.StatPoints) throw new Refusal("Not enough stat points.");
                        c.Strength += str; c.Agility += agi; c.Dexterity += dex; c.Stamina += sta; c.Critic += cri;
                        c.StatPoints -= str + agi + dex + sta + cri;
                        break;
                    }
                default:
                    throw new Refusal("Unknown switch.");
            }
            var stats = new Dictionary<string, string>
            {
                { "StatPoints", c.StatPoints.ToString() },
                { "Strength", c.Strength.ToString() },
                { "Agility", c.Agility.ToString() },
                { "Dexterity", c.Dexterity.ToString() },
                { "Stamina", c.Stamina.ToString() },
                { "Critic", c.Critic.ToString() },
            };
            return new Reply
            {
                Values = ValueWriter.Dict(new Dictionary<string, string>
                {
                    { "Level", c.Level.ToString() },
                    { "Xp", c.Xp.ToString() },
                    { "DungeonCoin", c.DungeonCoin.ToString() },
                    { "Gold", c.Gold.ToString() },
                    { "ActionPoint", c.ActionPoint.ToString() },
                    { "PremiumActionPoint", c.PremiumActionPoint.ToString() },
                }),
                Values2 = ValueWriter.List(new[] { stats, c.Face }),
                Values3 = ApTimer(c, now),
            };
        }

        private static int Add(int have, int amount, string what)
        {
            if (have + amount < 0) throw new Refusal("Not enough " + what + ".");
            return have + amount;
        }

        private string ApTimer(Character c, DateTime now)
        {
            int left = c.RefillActionPoints(now, State.ApPeriodSeconds);
            return ValueWriter.Dict(new Dictionary<string, string> { { "ActionPointTimer", left.ToString() } });
        }

        // ---- inventory ----------------------------------------------------------------------

        private Reply InventoryHandler(Dictionary<string, string> d)
        {
            var c = Char(Get(d, "charactername"));
            string sw = Get(d, "myswitch");
            if (sw != "get")
            {
                string id = Get(d, "inventoryid");
                var inBag = c.Bag.FirstOrDefault(i => i["InventoryId"] == id);
                string worn = GameState.WearSlots.FirstOrDefault(s => c.Wear[s] != null && c.Wear[s]["InventoryId"] == id);
                switch (sw)
                {
                    case "remove":
                        if (inBag != null) c.Bag.Remove(inBag);
                        else if (worn != null) c.Wear[worn] = null;
                        else throw new Refusal("No such item.");
                        break;
                    case "dressDown":
                        if (worn == null) throw new Refusal("That item is not worn.");
                        if (c.Bag.Count >= GameState.BagSize) throw new Refusal("Your bag is full.");
                        c.Bag.Add(c.Wear[worn]);
                        c.Wear[worn] = null;
                        break;
                    case "exchangeItem":
                        if (inBag == null) throw new Refusal("No such item in the bag.");
                        Wear(c, inBag);
                        break;
                    default:
                        throw new Refusal("Unknown switch.");
                }
            }
            return new Reply
            {
                Values = ValueWriter.DictOfDicts(GameState.WearSlots.Select(s => new KeyValuePair<string, Dictionary<string, string>>(s, c.Wear[s]))),
                Values2 = ValueWriter.List(Enumerable.Range(0, GameState.BagSize).Select(i => i < c.Bag.Count
                    ? c.Bag[i] : new Dictionary<string, string> { { "Id", "0" } })),
                Values3 = ValueWriter.Dict(new Dictionary<string, string> { { "Gold", c.Gold.ToString() }, { "DungeonCoin", c.DungeonCoin.ToString() } }),
            };
        }

        // Armour goes to the slot of its Name, a shield to the Offhand, a two-hand weapon takes both
        // hands (it is kept in Mainhand), a one-hand weapon a free hand (else it replaces the
        // Mainhand, or the Offhand when that holds the weaker one-hand weapon). What was worn goes to
        // the bag.
        private static void Wear(Character c, Dictionary<string, string> item)
        {
            if (Int(item["Level"]) > c.Level) throw new Refusal("Your level is too low for this item.");
            var main = c.Wear["Mainhand"];
            var off = c.Wear["Offhand"];
            var take = new List<string>();  // slots whose item goes to the bag
            string slot;
            if (ItemMaker.IsShield(item))
            {
                slot = "Offhand";
                take.Add("Offhand");
                if (ItemMaker.IsTwoHand(main)) take.Add("Mainhand");
            }
            else if (item.ContainsKey("Name"))
            {
                slot = item["Name"];
                if (!c.Wear.ContainsKey(slot)) throw new Refusal("This item cannot be worn.");
                take.Add(slot);
            }
            else if (ItemMaker.IsTwoHand(item))
            {
                slot = "Mainhand";
                take.Add("Mainhand");
                take.Add("Offhand");
            }
            else if (main == null) { slot = "Mainhand"; }
            else if (off == null && !ItemMaker.IsTwoHand(main)) { slot = "Offhand"; }
            else if (off != null && !ItemMaker.IsShield(off) && !ItemMaker.IsTwoHand(main) && Int(off["Damage"]) < Int(main["Damage"]))
            {
                slot = "Offhand"; take.Add("Offhand");
            }
            else { slot = "Mainhand"; take.Add("Mainhand"); }

            var displaced = take.Select(s => c.Wear[s]).Where(i => i != null).ToList();
            if (c.Bag.Count - 1 + displaced.Count > GameState.BagSize) throw new Refusal("Your bag is full.");
            c.Bag.Remove(item);
            foreach (var s in take) c.Wear[s] = null;
            c.Bag.AddRange(displaced);
            c.Wear[slot] = item;
        }

        private Reply MakeItem(Dictionary<string, string> d)
        {
            var c = Char(Get(d, "charactername"));
            string location;
            if (d.TryGetValue("location", out location)) c.CountWin(location);
            if (c.Bag.Count >= GameState.BagSize) throw new Refusal("Your bag is full.");
            double level;
            string text;
            if (!d.TryGetValue("level", out text) || !double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out level))
                level = c.Level;
            string boss;
            var item = ItemMaker.Make(State.NextId(), level, d.TryGetValue("isboss", out boss) && boss == "true");
            c.Bag.Add(item);
            return new Reply { Values = ValueWriter.Dict(item) };
        }

        // ---- PvP, quests, wheel, store -----------------------------------------------------

        private string RankList(Character caller)
        {
            var rows = State.Characters.Values.Where(c => c.Bracket == caller.Bracket)
                .OrderByDescending(c => c.Honor).ThenBy(c => c.Name, StringComparer.Ordinal).Take(50)
                .Select((c, i) => new Dictionary<string, string>
                {
                    { "Place", i.ToString() },
                    { "CharacterName", c.Name },
                    { "UserName", c.UserName },
                    { "Level", c.Level.ToString() },
                    { "Gear", c.GearTotal().ToString() },
                    { "Honor", c.Honor.ToString() },
                });
            return ValueWriter.List(rows);
        }

        private static string QuestList(Character c)
        {
            return ValueWriter.List(c.Quests.Select(q => new Dictionary<string, string>
            {
                { "Id", q.Id.ToString() },
                { "Text", q.Text },
                { "Amount", q.Amount.ToString() },
                { "CompletedAmount", q.CompletedAmount.ToString() },
                { "Gold", q.Gold.ToString() },
                { "DungeonCoin", q.DungeonCoin.ToString() },
            }));
        }

        private static string Spins(Character c)
        {
            return ValueWriter.Dict(new Dictionary<string, string> { { "SpinNumber", c.Spins.ToString() } });
        }

        // The wheel's slots 1-8: what each gives.
        public static readonly string[] PrizeKinds = { "Gold", "DungeonCoin", "ActionPoint", "Gold", "DungeonCoin", "ActionPoint", "Gold", "DungeonCoin" };
        public static readonly int[] PrizeAmounts = { 50, 2, 1, 100, 5, 3, 250, 10 };

        private Reply Lottery(Dictionary<string, string> d)
        {
            var c = Char(Get(d, "characterName"));
            int slot = Int(Get(d, "lotteryId"));
            if (slot < 1 || slot > PrizeKinds.Length) throw new Refusal("No such prize.");
            if (c.Spins < 1) throw new Refusal("You have no spins.");
            c.Spins--;
            int amount = PrizeAmounts[slot - 1];
            switch (PrizeKinds[slot - 1])
            {
                case "Gold": c.Gold += amount; break;
                case "DungeonCoin": c.DungeonCoin += amount; break;
                case "ActionPoint": c.AddActionPoints(amount); break;
            }
            return new Reply
            {
                Values = ValueWriter.Dict(new Dictionary<string, string>
                {
                    { "SpinNumber", c.Spins.ToString() }, { "Prize", PrizeKinds[slot - 1] }, { "Amount", amount.ToString() },
                })
            };
        }

        // Prices as ShopWindow (1-6, 8, 9) and NameChangeWindow (7, the name change) show them.
        public static readonly Dictionary<int, int> Prices = new Dictionary<int, int>
        {
            { 1, 10 }, { 2, 100 }, { 3, 500 }, { 4, 150 }, { 5, 50 }, { 6, 1000 }, { 7, 1500 }, { 8, 2000 }, { 9, 100 },
        };

        private Reply Pay(Dictionary<string, string> d)
        {
            var c = Char(Get(d, "charactername"));
            int goods = Int(Get(d, "goodsid"));
            string newName;
            bool rename = d.TryGetValue("newcharactername", out newName);
            int price;
            if (rename) price = Prices[7];
            else if (!Prices.TryGetValue(goods, out price)) throw new Refusal("No such goods.");
            if (c.Gold < price) throw new Refusal("Not enough gold.");
            if (rename)
            {
                CheckText(newName, "Please give a name.");
                if (State.Find(newName) != null) throw new Refusal("This name is already taken.");
                State.Rename(c, newName);
            }
            c.Gold -= price;
            if (goods == 9 && !rename) c.Spins++;
            return new Reply
            {
                Values = ValueWriter.Dict(new Dictionary<string, string>
                {
                    { "Gold", c.Gold.ToString() }, { "SpinNumber", c.Spins.ToString() }, { "CharacterName", c.Name },
                })
            };
        }
    }
}
