// Stands in for the game's server: an HTTP server on loopback answering every address that
// CwwLib.Cww names (layouts in the protocol notes), from per-player state it keeps in memory
// (Player.cs) and its own tables. A player is created on first contact by Facebook id.
//
// Settings:
//   CWW_SERVER_DATA  path of a data file to start from (the constructor argument wins)
//   CWW_SERVER_LOG   when set, prints each request and its reply
//
// Data file: plain text, one player a line, '#' starts a comment:
//   player <facebookId> <name> [field=value ...]
// <name> is one word, '_' standing for a space. Fields (any order, all optional):
//   coin= gem= life= key= goldkey=   wallet (default the opening wallet; life 5 is full)
//   car=N                            current car
//   cars=N,N,...                     cars owned besides car 0
//   up<car>=pow,speed,fuel,control   upgrade levels of a car, e.g. up0=3,2,0,1
//   items=a,b,c,d,e,f                power-ups        itemlv=a,b,c,d  item-box levels
//   score=N distance=N               best race score and best race distance (ranks, friends in a race)
//   total=N                          total distance driven (distance unlocks)
//   ac=v,v,...                       achievement progress from achievement 1 on
//   gift=itemId:amount               a gift waiting (repeat the field for more); itemId 0..5
//                                    power-ups, 6 key, 7 gold key, 8 coins, 9 lives
// Example:  player 1001 Ann_Lee coin=500 life=2 score=12000 distance=800 gift=8:1000 gift=6:1
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

namespace GameServerStub
{
	public class GameServer
	{
		public const string Version = "1.0";

		public DateTime Now { get { return DateTime.UtcNow; } }

		public string Host { get; private set; }

		/// <summary>Host only: the addresses that answer an error, as a failing server does.</summary>
		public volatile string[] Failing = new string[0];

		readonly Dictionary<string, Player> byFb = new Dictionary<string, Player>();
		readonly Dictionary<string, Player> byUser = new Dictionary<string, Player>();
		readonly HashSet<string> confirmCodes = new HashSet<string>();
		readonly Random random = new Random();
		readonly bool log = Environment.GetEnvironmentVariable("CWW_SERVER_LOG") != null;
		HttpListener listener;

		static readonly byte[] Icon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4f4YBAASZAcwPiojEAAAAAElFTkSuQmCC");

		public GameServer(string dataFile = null)
		{
			dataFile = dataFile ?? Environment.GetEnvironmentVariable("CWW_SERVER_DATA");
			if (dataFile != null) Load(dataFile);
		}

		// Listens on a free loopback port; returns the version-check address.
		public string Start()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Host = "http://127.0.0.1:" + port + "/";
			listener = new HttpListener();
			listener.Prefixes.Add(Host);
			listener.Start();
			Thread t = new Thread(Serve);
			t.IsBackground = true;
			t.Start();
			return Host + "versioncheck";
		}

		public void Stop()
		{
			listener.Close();
		}

		// The live state of a player (created with the opening wallet if new), lives brought up to now.
		public Player Get(string facebookId)
		{
			lock (byFb)
			{
				Player p = ByFb(facebookId, facebookId);
				Refill(p);
				return p;
			}
		}

		void Serve()
		{
			while (true)
			{
				HttpListenerContext c;
				try { c = listener.GetContext(); }
				catch (Exception) { return; } // stopped
				int code = 200;
				byte[] body;
				string name = c.Request.Url.AbsolutePath.Trim('/');
				try
				{
					NameValueCollection q = HttpUtility.ParseQueryString(c.Request.Url.Query);
					using (StreamReader r = new StreamReader(c.Request.InputStream))
						q.Add(HttpUtility.ParseQueryString(r.ReadToEnd()));
					if (name == "icon.png") body = Icon;
					else
					{
						string reply;
						lock (byFb) reply = Answer(name, q);
						if (log) Console.WriteLine("server: " + name + " " + q + " -> " + reply.Replace("\n", "|"));
						body = Encoding.UTF8.GetBytes(reply);
					}
				}
				catch (Exception e)
				{
					code = e is KeyNotFoundException ? 404 : 400;
					body = Encoding.UTF8.GetBytes(e.Message);
					Console.WriteLine("server: " + c.Request.Url.PathAndQuery + ": " + e.Message);
				}
				try
				{
					c.Response.StatusCode = code;
					c.Response.ContentType = name == "icon.png" ? "image/png" : "text/plain; charset=utf-8";
					c.Response.OutputStream.Write(body, 0, body.Length);
					c.Response.Close();
				}
				catch (Exception e) { Console.WriteLine("server: " + e.Message); }
			}
		}

		string Answer(string name, NameValueCollection q)
		{
			if (Array.IndexOf(Failing, name) >= 0) throw new InvalidOperationException("failing");
			Player p;
			switch (name)
			{
			case "versioncheck":
				return Host + "\t" + Version + "\t" + Host + "store";
			case "fanpage": case "store": case "mobile_chargeing_start": case "prepaid":
				return "This page stands in for " + name + "; no payment is taken here.";
			case "verifyuser":
				p = ByFb(q["facebookId"], q["name"]);
				if (!string.IsNullOrEmpty(q["name"])) p.name = q["name"];
				return p.userId;
			case "loaduserinfo": case "fullwallet":
				return UserInfo(ByFb(q["facebookId"], q["facebookId"]));
			case "mobile_chargeing_end":
				p = ByFb(q["GUserID"], q["GUserID"]);
				int charged = p.carrierGems;
				p.gem += charged;
				p.carrierGems = 0;
				return "" + charged;

			// tables
			case "loadcar":
				return Rows(Tables.CarNo, i => i + "\t" + Tables.CarCoin[i] + "\t" + Tables.CarGem[i]);
			case "loadcarupgradeprice":
				return Rows(Tables.CarNo, i => i + "\t" + string.Join("\t", Tables.UpgradePrices(i)));
			case "loadcarprices":
				return Rows(Tables.CarNo, i => {
					int[] u = Tables.UpgradePrices(i);
					return string.Join("\t", Enumerable.Range(1, 9).Select(k => u[k] + "\t" + u[k + 9]));
				});
			case "loadachievement":
				return Rows(Tables.AcNo, i => (i + 1) + "\t" + Tables.AcThreshold[i]);
			case "loaddistanceunlock":
				return Rows(Tables.DuNo, i => (i + 1) + "\t" + Tables.DuThreshold[i]);
			case "loadgemexchange":
				return string.Concat(Tables.GemX.Select(x => x.Key + "\t" + x.Value[4] + "\t" + x.Value[1] + "\t" + x.Value[2] + "\t" + x.Value[3] + "\n"));
			case "iaplist":
				return Rows(Tables.IapGem.Length, i => "IAP_" + (i + 1) + "\tgem_pack_" + (i + 1) + "\tgem_pack_" + (i + 1));
			case "loaditemprice":
				return Rows(18, i => i + "\t" + PackPrice(i) + "\t" + Discount(i));
			}

			p = byUser[Arg(q, "userId")];
			Refill(p);
			switch (name)
			{
			case "loadunlockedcar":
				return Unlocked(p, 0);
			case "loadshowcase":
				return Showcase(p);
			case "loaddistanceunlock_showcase":
				return DuShowcase(p);
			case "loadinventory":
				return Inventory(p);
			case "loadcarupgrade":
				return Rows(Tables.CarNo, i => p.userId + "\t" + i + "\t" + string.Join("\t", p.upgrade[i]));
			case "loaditemupgrade":
				return ItemLevels(p);

			case "verifylife":
				return p.life + "\t" + (p.life >= Tables.MaxLife ? 0 : (int)Math.Ceiling(Tables.LifeSeconds - (Now - p.lifeStamp).TotalSeconds));
			case "decreaselife":
				if (p.life <= 0) return "0";
				p.life--;
				return "1";

			case "loadgift":
				return "" + p.gifts.Count;
			case "receivegift":
				string got = string.Concat(p.gifts.Select(g => g[0] + "\t" + g[1] + "\n"));
				foreach (int[] g in p.gifts) Give(p, g[0], g[1]);
				p.gifts.Clear();
				return got;
			case "dailyreward":
				DateTime today = Now.Date;
				if (p.dailyLast != today)
				{
					p.dailyStreak = p.dailyLast == today.AddDays(-1) && p.dailyStreak < 7 ? p.dailyStreak + 1 : 1;
					p.dailyLast = today;
					int[] d = Tables.DailyReward[p.dailyStreak - 1];
					Give(p, d[0], d[1]);
				}
				return "" + p.dailyStreak;

			case "buycar":
			{
				int car = Int(q, "carId");
				bool gem = q["type"] == "gem";
				int price = gem ? Tables.CarGem[car] : Tables.CarCoin[car];
				bool ok = !p.cars[car] && price > 0 && (gem ? Pay(p, 0, price) : Pay(p, price, 0));
				if (ok) p.cars[car] = true;
				return Unlocked(p, ok ? 0 : 1);
			}
			case "upgradecar":
			{
				int car = Int(q, "carId");
				int stat = Array.IndexOf(new[] { "upPow", "upSpeed", "upFuel", "upControl" }, q["type"]);
				int lv = p.upgrade[car][stat];
				int[] price = Tables.UpgradePrices(car);
				bool ok = p.cars[car] && lv < Tables.MaxLevel && (lv < 8 ? Pay(p, price[lv], 0) : Pay(p, 0, price[lv + 9]));
				if (ok) p.upgrade[car][stat]++;
				return p.userId + "\t" + car + "\t" + string.Join("\t", p.upgrade[car]) + "\t" + (ok ? 0 : 1);
			}
			case "upgraderandom":
			{
				int car = Int(q, "carId");
				int[] open = Enumerable.Range(0, 4).Where(s => p.upgrade[car][s] < Tables.MaxLevel).ToArray();
				if (open.Length > 0) p.upgrade[car][open[random.Next(open.Length)]]++;
				return p.userId + "\t" + car + "\t" + string.Join("\t", p.upgrade[car]);
			}
			case "updateupgradeitem":
			{
				int type = Int(q, "type");
				if (type >= 0 && type < 4)
				{
					int lv = p.itemLv[type];
					if (lv < Tables.MaxLevel && (lv < 8 ? Pay(p, Tables.ItemBoxPrice[lv], 0) : Pay(p, 0, Tables.ItemBoxPrice[lv])))
						p.itemLv[type]++;
				}
				return ItemLevels(p);
			}
			case "buyitem":
			{
				int pack = Int(q, "packId");
				int price = Discount(pack) > 0 ? Discount(pack) : PackPrice(pack);
				if (q["type"] == "coin" && Pay(p, price, 0)) p.item[pack % 6] += Tables.PackCount[pack / 6];
				return Inventory(p);
			}
			case "gemexchange":
			{
				int[] x;
				bool ok = Tables.GemX.TryGetValue(q["itemId"] ?? "", out x) && x[4] == 0 && Pay(p, 0, x[3]);
				if (ok) Give(p, x[0], x[1] + x[2]);
				return p.userId + "\t" + (ok ? 0 : 1) + "\t" + (x == null ? 0 : x[0]) + "\t" + (x == null ? 0 : x[1] + x[2]);
			}
			case "iapend":
			{
				int pack = Array.IndexOf(Enumerable.Range(1, Tables.IapGem.Length).Select(i => "IAP_" + i).ToArray(), q["iapItemId"]);
				string code = q["confirmCode"];
				bool ok = pack >= 0 && !string.IsNullOrEmpty(code) && confirmCodes.Add(code);
				if (ok) p.gem += Tables.IapGem[pack];
				return p.userId + "\t" + (ok ? 0 : 1) + "\t" + p.gem;
			}
			case "playlotto":
			{
				int amount = Int(q, "amount");
				bool gold = q["keyType"] == "gold";
				bool ok = amount > 0 && (gold ? p.goldKey : p.key) >= amount;
				if (ok && gold) p.goldKey -= amount;
				else if (ok) p.key -= amount;
				return p.userId + "\t" + (ok ? 0 : 1);
			}
			case "additem":
				Give(p, Int(q, "itemId"), Int(q, "amount"));
				return p.userId + "\t" + p.coin + "\t" + p.gem + "\t" + p.life + "\t" + string.Join("\t", p.item);
			case "addcar":
				p.cars[Int(q, "carId")] = true;
				return Unlocked(p, 0);
			case "updatecurcar":
				p.curCar = Int(q, "carId");
				return "0";

			case "updateachieve":
			{
				// Either achieveProgress[i] each, or one acN for each group of five (ac1 for 1..5, ...).
				for (int i = 0; i < Tables.AcNo; i++)
				{
					string sent = q["achieveProgress[" + i + "]"] ?? q["ac" + (i == 0 ? 0 : (i - 1) / 5 * 5 + 1)];
					p.acProgress[i] = Math.Max(p.acProgress[i], Convert.ToInt32(sent ?? "0"));
				}
				return Showcase(p);
			}
			case "claimacreward":
			{
				int i = Int(q, "achievementId") - 1;
				if (p.acProgress[i] >= Tables.AcThreshold[i] && (i == 0 || p.acClaimed[i] == 0))
				{
					int[] r = Tables.AcReward(i);
					Give(p, r[0], r[1]);
					if (i == 0) p.acProgress[0] = 0; // the distance goal starts again
					else p.acClaimed[i] = 1;
				}
				return Showcase(p);
			}
			case "claimdistancereward":
			{
				int i = Int(q, "distanceUnlockedId") - 1;
				if (p.totalDistance >= Tables.DuThreshold[i] && p.duClaimed[i] == 0)
				{
					Give(p, Tables.DuReward[i][0], Tables.DuReward[i][1]);
					p.duClaimed[i] = 1;
				}
				return DuShowcase(p);
			}
			case "postscore":
			{
				int distance = (int)Convert.ToDouble(q["distance"], CultureInfo.InvariantCulture);
				p.coin += Int(q, "coin");
				p.gem = Math.Max(0, p.gem - Int(q, "gem"));
				for (int i = 0; i < 6; i++)
					p.item[i] = Math.Max(0, p.item[i] - Convert.ToInt32(q["itemToLose[" + i + "]"] ?? "0"));
				p.bestScore = Math.Max(p.bestScore, Int(q, "score"));
				p.bestDistance = Math.Max(p.bestDistance, distance);
				p.totalDistance += distance;
				return "0";
			}

			case "loadfriendrank":
			case "loadfullfriendrank":
			{
				List<Player> all = Ranked(Friends(q).Concat(new[] { p }));
				List<Player> list = all;
				if (name == "loadfriendrank" && all.Count > 10)
					list = all.Take(all.IndexOf(p) < 10 ? 10 : 9).Concat(new[] { p }).ToList();
				return Ranks(list, all);
			}
			case "loadworldrank":
			{
				List<Player> all = Ranked(byUser.Values);
				List<Player> list = all.Take(100).ToList();
				if (!list.Contains(p)) list.Add(p);
				return Ranks(list, all);
			}
			case "loadbreakfriend":
				return string.Concat(Friends(q).Select(f => f.userId + "\t" + f.facebookId + "\t" + f.name + "\t" + f.curCar + "\t" + f.bestScore + "\t" + f.bestDistance + "\n"));
			}
			throw new KeyNotFoundException("no address " + name);
		}

		// ---- players

		Player ByFb(string facebookId, string name)
		{
			Player p;
			if (string.IsNullOrEmpty(facebookId)) throw new ArgumentException("no facebookId");
			if (byFb.TryGetValue(facebookId, out p)) return p;
			p = new Player { facebookId = facebookId, name = name ?? facebookId, userId = "" + (byUser.Count + 1) };
			p.coin = Tables.OpenCoin; p.gem = Tables.OpenGem; p.life = Tables.MaxLife;
			p.key = Tables.OpenKey; p.goldKey = Tables.OpenGoldKey;
			p.lifeStamp = Now;
			byFb[facebookId] = p;
			byUser[p.userId] = p;
			return p;
		}

		// Lives come back one per LifeSeconds up to MaxLife; the count starts when a life goes.
		void Refill(Player p)
		{
			if (p.life >= Tables.MaxLife)
			{
				p.lifeStamp = Now;
				return;
			}
			int n = (int)((Now - p.lifeStamp).TotalSeconds / Tables.LifeSeconds);
			p.life = Math.Min(Tables.MaxLife, p.life + n);
			p.lifeStamp = p.life >= Tables.MaxLife ? Now : p.lifeStamp.AddSeconds(n * Tables.LifeSeconds);
		}

		static bool Pay(Player p, int coin, int gem)
		{
			if (p.coin < coin || p.gem < gem) return false;
			p.coin -= coin;
			p.gem -= gem;
			return true;
		}

		static void Give(Player p, int kind, int amount)
		{
			if (kind >= 0 && kind < 6) p.item[kind] += amount;
			else if (kind == 6) p.key += amount;
			else if (kind == 7) p.goldKey += amount;
			else if (kind == 8) p.coin += amount;
			else if (kind == 9) p.life += amount;
			else if (kind == Tables.Gem) p.gem += amount;
			else if (kind >= Tables.Car && kind < Tables.Car + Tables.CarNo) p.cars[kind - Tables.Car] = true;
		}

		// Known players among the posted facebookId[i].
		List<Player> Friends(NameValueCollection q)
		{
			List<Player> list = new List<Player>();
			for (int i = 0; q["facebookId[" + i + "]"] != null; i++)
			{
				Player f;
				if (byFb.TryGetValue(q["facebookId[" + i + "]"], out f) && !list.Contains(f)) list.Add(f);
			}
			return list;
		}

		static List<Player> Ranked(IEnumerable<Player> players)
		{
			return players.Distinct().OrderByDescending(f => f.bestScore).ThenBy(f => Convert.ToInt32(f.userId)).ToList();
		}

		static int PackPrice(int pack) { return Tables.ItemPrice[pack % 6] * Tables.PackCount[pack / 6]; }

		// The discounted price of a pack, 0 when it has none.
		static int Discount(int pack)
		{
			int off = Tables.PackOff[pack / 6];
			return off == 0 ? 0 : PackPrice(pack) * (100 - off) / 100;
		}

		// ---- replies

		static string Rows(int n, Func<int, string> row)
		{
			return string.Concat(Enumerable.Range(0, n).Select(i => row(i) + "\n"));
		}

		static string UserInfo(Player p)
		{
			return p.userId + "\t" + p.name + "\t" + p.coin + "\t" + p.gem + "\t" + p.life + "\t" + p.curCar;
		}

		static string Unlocked(Player p, int status)
		{
			return p.userId + "\t" + status + "\t" + string.Join("\t", p.cars.Select(c => c ? "1" : "0"));
		}

		static string Inventory(Player p)
		{
			return p.userId + "\t" + string.Join("\t", p.item) + "\t" + string.Join("\t", p.itemLv);
		}

		static string ItemLevels(Player p)
		{
			return p.userId + "\t" + string.Join("\t", p.itemLv);
		}

		static string Showcase(Player p)
		{
			return Rows(Tables.AcNo, i => (i + 1) + "\t" + p.acProgress[i] + "\t" + p.acClaimed[i]);
		}

		static string DuShowcase(Player p)
		{
			return Rows(Tables.DuNo, i => (i + 1) + "\t" + p.totalDistance + "\t" + p.duClaimed[i]);
		}

		// The players shown, each with its rank among all those ranked.
		static string Ranks(List<Player> list, List<Player> all)
		{
			return string.Concat(list.Select(f => f.userId + "\t" + f.facebookId + "\t" + f.name + "\t" + (all.IndexOf(f) + 1) + "\t" + f.bestScore + "\t" + f.curCar + "\n"));
		}

		static string Arg(NameValueCollection q, string name)
		{
			string v = q[name];
			if (v == null) throw new ArgumentException("no " + name);
			return v;
		}

		static int Int(NameValueCollection q, string name)
		{
			return Convert.ToInt32(Arg(q, name));
		}

		// ---- data file (format at the top)

		void Load(string path)
		{
			int n = 0;
			foreach (string line in File.ReadAllLines(path))
			{
				n++;
				string[] w = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 0) continue;
				if (w[0] != "player" || w.Length < 3) throw new FormatException(path + ":" + n + ": expected: player <facebookId> <name> [field=value ...]");
				Player p = ByFb(w[1], w[2].Replace('_', ' '));
				foreach (string f in w.Skip(3))
				{
					string k = f.Split('=')[0], v = f.Substring(k.Length + 1);
					int[] a = v.Split(',', ':').Select(s => Convert.ToInt32(s)).ToArray();
					switch (k)
					{
					case "coin": p.coin = a[0]; break;
					case "gem": p.gem = a[0]; break;
					case "life": p.life = a[0]; break;
					case "key": p.key = a[0]; break;
					case "goldkey": p.goldKey = a[0]; break;
					case "car": p.curCar = a[0]; break;
					case "cars": foreach (int c in a) p.cars[c] = true; break;
					case "items": a.CopyTo(p.item, 0); break;
					case "itemlv": a.CopyTo(p.itemLv, 0); break;
					case "score": p.bestScore = a[0]; break;
					case "distance": p.bestDistance = a[0]; break;
					case "total": p.totalDistance = a[0]; break;
					case "ac": a.CopyTo(p.acProgress, 0); break;
					case "gift": p.gifts.Add(a); break;
					default:
						if (!k.StartsWith("up")) throw new FormatException(path + ":" + n + ": unknown field " + k);
						a.CopyTo(p.upgrade[Convert.ToInt32(k.Substring(2))], 0);
						break;
					}
				}
			}
		}
	}
}
