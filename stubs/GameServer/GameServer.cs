// Stand-in for the game's backend server (not the real server's code): a plain HTTP server on
// 127.0.0.1 that keeps its players in memory and answers every request that Services and the
// Services* classes send (POST SERVER/Service/method, form fields, "ticket" for the session), in the
// shape their callbacks read, with status 200 for success. Packs, rival and tournament line-ups are
// drawn from the card data file. Match statistics arrive encrypted as the game's CryptManager sends them;
// they are decrypted with the game's key and kept by the game's own rules (Config, DivisionData, User's
// star rules, DailyRewardsManager): coins, stars and division, tournament rounds, mission progress. A legend
// player's place (legend_rank) is counted among its legend players.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using MatchStatistics = DailyRewardsManager.MatchStatisticsForRewards;

namespace GameServerStandIn {

    public class GameServer : IDisposable {
        const int OK = 200, SESSION_LOST = 401, NOT_ENOUGH_COINS = 402, NOT_FOUND = 404, REFUSED = 409, NOT_REGISTERED = 501;
        const int PACK_PRICE = 300, PREMIUM_PACK_PRICE = 1000, TOURNAMENT_PRICE = 500, CARD_SELL_PRICE = 50;
        // What the starter offer gives, besides a card.
        const int OFFER_PACKS = 5, OFFER_COINS = 2000;
        // RewardTypes and Payments.TypeProduct as the game numbers them.
        const int REWARD_COINS = 0, REWARD_PACKS = 1, REWARD_PLAYER = 2;
        const int PRODUCT_PACK = 1, PRODUCT_PACK_PREMIUM = 2, PRODUCT_OFFER = 3, PRODUCT_TOURNAMENT = 4;
        // TournamentRound and TournamentRoundStatus as the game numbers them.
        const int FINAL = 3, NOT_PLAYED = 0, WON = 1, LOST = 2;
        // What a mission of each type (DailyRewardsManager.ProgressMission's 1 to 15) asks for.
        static readonly int[] missionRequired = { 0, 3, 1, 2, 2, 1, 2, 2, 1, 20, 10, 10, 6, 3, 1, 2 };

        class Card { public int id, rarity; }

        class Mission { public int id, type, required, rewardType, rewardQuantity, quantity; }

        class Player {
            public int id, league = 20, maxLeague = 20, stars, coins = 1000, pendingPacks = 1, pendingPacksPremium, franchise, freeTournament;
            public string secret, name, idFB = "", email, pais = "", deviceToken;
            // The reward of the season that ended, until it is shown; null when there is none.
            public (int coins, int stars, int card)? seasonReward;
            public bool payer, offerBought, inTournament;
            public int round = 1, roundStatus;
            public string tournamentPlayers = "";
            public DateTime registered = DateTime.UtcNow, nextDay = DateTime.UtcNow, nextReplace = DateTime.UtcNow;
            public readonly Dictionary<int, (int quantity, bool shiny)> collection = new Dictionary<int, (int, bool)>();
            public readonly HashSet<int> lineUp = new HashSet<int>();
            public List<Mission> missions = new List<Mission>();
        }

        static readonly JsonArray products = new JsonArray(
            Product(1, 5, PRODUCT_PACK), Product(2, 10, PRODUCT_PACK), Product(3, 25, PRODUCT_PACK),
            Product(4, 5, PRODUCT_PACK_PREMIUM), Product(5, 10, PRODUCT_PACK_PREMIUM), Product(6, 0, PRODUCT_OFFER), Product(7, 0, PRODUCT_TOURNAMENT));
        // The reward of each round won: the quarter-final, the semi-final and the final.
        static readonly JsonArray tournamentRewards = new JsonArray(Reward(REWARD_PACKS, 1), Reward(REWARD_PACKS, 3), Reward(REWARD_PACKS, 5));

        readonly HttpListener listener = new HttpListener();
        readonly List<Card> cards;
        readonly List<Player> players = new List<Player>();
        readonly Dictionary<string, Player> sessions = new Dictionary<string, Player>();
        readonly Dictionary<string, (Player player, int product)> payments = new Dictionary<string, (Player, int)>();
        readonly Dictionary<string, Func<Player, Dictionary<string, string>, JsonObject>> routes;
        readonly Random random = new Random();
        readonly object gate = new object();
        int matches;

        public int Port { get; private set; }

        /// <summary>Starts listening on 127.0.0.1:port; the card data file is read from cardsPath.</summary>
        public GameServer(int port, string cardsPath) {
            Port = port;
            cards = JsonNode.Parse(File.ReadAllText(cardsPath))["cards"].AsArray()
                .Select(c => new Card { id = (int)c["id"], rarity = (int)c["rarity"] }).ToList();
            routes = new Dictionary<string, Func<Player, Dictionary<string, string>, JsonObject>> {
                ["Config/getConfig"] = GetConfig,
                ["Users/register"] = Register, ["Users/login"] = Login, ["Users/loginFacebook"] = LoginFacebook,
                ["Users/logout"] = Logout, ["Users/storeEmail"] = StoreEmail, ["Users/storeDeviceToken"] = StoreDeviceToken,
                ["Users/videoSeen"] = VideoSeen, ["Users/storeSelection"] = StoreSelection,
                ["Matches/sendMatchRequest"] = (p, f) => Ok(), ["Matches/getRival"] = GetRival,
                ["Matches/startMatch"] = StartMatch, ["Matches/storeMatchResult"] = (p, f) => StoreMatchResult(p, f, "Matches"),
                ["Packs/buyPack"] = (p, f) => BuyPack(p, false), ["Packs/buyPremiumPack"] = (p, f) => BuyPack(p, true),
                ["Packs/openPack"] = (p, f) => OpenPack(p, false), ["Packs/openPackPremium"] = (p, f) => OpenPack(p, true),
                ["Collection/destroyCard"] = DestroyCard,
                ["InAPPPurchases/insertTemporalPayment"] = InsertTemporalPayment, ["InAPPPurchases/validatePayment"] = ValidatePayment,
                ["Tournaments/getData"] = TournamentData, ["Tournaments/register"] = TournamentRegister,
                ["Tournaments/startMatch"] = StartMatch, ["Tournaments/storeMatchResult"] = (p, f) => StoreMatchResult(p, f, "Tournaments"),
                ["Tournaments/getTournamentReward"] = TournamentReward,
                ["DailyRewards/getData"] = (p, f) => DailyRewards(p), ["DailyRewards/replace"] = ReplaceMission,
                ["DailyRewards/getReward"] = DailyReward,
            };
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(Serve);
        }

        public void Dispose() { listener.Close(); }

        async Task Serve() {
            while (listener.IsListening) {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); } catch (Exception) { return; }
                _ = Task.Run(() => Answer(context));
            }
        }

        void Answer(HttpListenerContext context) {
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            Dictionary<string, string> form = body.Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split('=', 2))
                .ToDictionary(kv => WebUtility.UrlDecode(kv[0]), kv => kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "");
            string route = context.Request.Url.AbsolutePath.Trim('/');
            JsonObject reply;
            lock (gate) {
                Player player = form.TryGetValue("ticket", out string ticket) && sessions.TryGetValue(ticket, out Player p) ? p : null;
                if (!routes.TryGetValue(route, out var handler)) reply = Status(NOT_FOUND);
                else if (player == null && !route.StartsWith("Config/") && route != "Users/register" && route != "Users/login" && route != "Users/loginFacebook") reply = Status(SESSION_LOST);
                else reply = handler(player, form);
            }
            Console.WriteLine("[GameServer] " + route + " -> " + reply["status"]);
            byte[] bytes = Encoding.UTF8.GetBytes(reply.ToJsonString());
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        static JsonObject Status(int status) { return new JsonObject { ["status"] = status }; }
        static JsonObject Ok() { return Status(OK); }
        static JsonObject Product(int id, int packs, int type) { return new JsonObject { ["id"] = id.ToString(), ["packs"] = packs.ToString(), ["tipo"] = type.ToString() }; }
        static JsonObject Reward(int type, int quantity) { return new JsonObject { ["type"] = type, ["quantity"] = quantity }; }
        static long Unix(DateTime t) { return (long)(t - DateTime.UnixEpoch).TotalSeconds; }
        static string Get(Dictionary<string, string> form, string key) { return form.TryGetValue(key, out string v) ? v : ""; }

        int DrawCard(int rarity) {
            List<Card> pool = cards.Where(c => c.rarity == rarity).ToList();
            return pool[random.Next(pool.Count)].id;
        }

        // Rarity of a drawn card: weights of rarities 1 to 5.
        int DrawRarity(int[] weights) {
            int roll = random.Next(weights.Sum());
            for (int r = 0; r < weights.Length; r++) {
                if (roll < weights[r]) return r + 1;
                roll -= weights[r];
            }
            return 1;
        }

        string LineUp(int[] weights) {
            HashSet<int> ids = new HashSet<int>();
            while (ids.Count < 16) ids.Add(DrawCard(DrawRarity(weights)));
            return string.Join(",", ids);
        }

        void AddCard(Player p, int id, bool shiny) {
            p.collection.TryGetValue(id, out var owned);
            p.collection[id] = (owned.quantity + 1, owned.shiny || shiny);
        }

        string NewSession(Player p) {
            string ticket = Guid.NewGuid().ToString("N");
            sessions[ticket] = p;
            return ticket;
        }

        JsonObject Session(Player p) {
            JsonObject reply = Ok();
            reply["ticket"] = NewSession(p);
            reply["secret"] = p.secret;
            reply["Users"] = Profile(p);
            // A season's reward is shown once, and given once shown (the client adds it to what it shows).
            if (p.seasonReward is (int coins, int stars, int card)) {
                p.coins += coins;
                if (card > 0) AddCard(p, card, false);
                if (stars > 0) StartSeason(p, stars);
                p.seasonReward = null;
            }
            return reply;
        }

        /// <summary>
        /// The next season starts where the season's stars reach, counted from division 20 as LevelUpReward counts
        /// them and SeasonRewardCtrl.ComenzarTemporada keeps them.
        /// </summary>
        static void StartSeason(Player p, int stars) {
            int division = 20, lit = 0;
            for (; stars > 0; stars--) {
                if (lit >= DivisionData.GetNumStarsInLeague(division)) { division--; lit = 0; }
                lit++;
            }
            p.league = p.maxLeague = division;
            p.stars = lit;
        }

        /// <summary>
        /// The stand-in's own (not the real server's): the season ends now. Each player gets the season's reward,
        /// shown at their next login: coins for the division reached (key 1), stars toward the next
        /// season (key 2) and, from division 10 up, a card (key 3).
        /// </summary>
        public void EndSeason() {
            lock (gate) {
                foreach (Player p in players) {
                    p.seasonReward = (50 * (21 - p.league), Math.Max(0, 20 - p.maxLeague), p.league <= 10 ? DrawCard(3) : 0);
                }
            }
        }

        // The profile as User's constructor reads it.
        JsonObject Profile(Player p) {
            DateTime seasonStart = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1, 0, 0, 0, DateTimeKind.Utc);
            JsonObject profile = new JsonObject {
                ["id"] = p.id.ToString(), ["nombre"] = p.name, ["league"] = p.league.ToString(), ["max_league"] = p.maxLeague,
                ["stars"] = p.stars.ToString(), ["coins"] = p.coins.ToString(), ["pending_packs"] = p.pendingPacks.ToString(),
                ["pending_packs_premium"] = p.pendingPacksPremium.ToString(), ["id_fb"] = p.idFB, ["pais"] = p.pais,
                ["legend_rank"] = LegendRank(p).ToString(), ["tournament"] = p.freeTournament.ToString(), ["ultimo_pago"] = p.payer ? 1 : 0,
                ["rewards"] = p.seasonReward is (int coins, int stars, int card) ? "1=" + coins + ";2=" + stars + ";3=" + card : "0",
                ["season_data"] = new JsonObject {
                    ["season_start"] = Unix(seasonStart).ToString(), ["season_end"] = Unix(seasonStart.AddMonths(1)).ToString(),
                    ["next_season_start"] = Unix(seasonStart.AddMonths(1)).ToString(), ["season_id"] = (seasonStart.Year * 100 + seasonStart.Month).ToString()
                },
                ["fecha_alta"] = p.registered.ToString("yyyy-MM-dd HH:mm:ss"),
                ["franchise_id"] = p.franchise,
                ["coleccion"] = new JsonArray(p.collection.Select(c => (JsonNode)new JsonObject {
                    ["id"] = c.Key, ["quantity"] = c.Value.quantity, ["shiny"] = c.Value.shiny ? 1 : 0, ["status"] = p.lineUp.Contains(c.Key) ? 1 : 0
                }).ToArray()),
                ["daily_rewards"] = DailyRewardsData(p),
            };
            TimeSpan offerLeft = p.registered.AddDays(3) - DateTime.UtcNow;
            if (!p.offerBought && offerLeft > TimeSpan.Zero)
                profile["offer"] = new JsonObject {
                    ["product_id"] = "6", ["timer"] = ((int)offerLeft.TotalSeconds).ToString(), ["discount"] = "50", ["type"] = "1",
                    ["items"] = new JsonArray(Reward(REWARD_PACKS, OFFER_PACKS), Reward(REWARD_COINS, OFFER_COINS), Reward(REWARD_PLAYER, StarterOfferCard))
                };
            return profile;
        }

        int StarterOfferCard { get { return cards.Where(c => c.rarity == 4).Min(c => c.id); } }

        // ---- Config and users ----

        JsonObject GetConfig(Player p, Dictionary<string, string> f) {
            JsonObject reply = Ok();
            reply["config"] = new JsonObject {
                ["config_advertisement_active"] = 1, ["packPrice"] = PACK_PRICE, ["premiumPackPrice"] = PREMIUM_PACK_PRICE,
                ["tournamentRegisterPrice"] = TOURNAMENT_PRICE, ["cardSellPrice"] = CARD_SELL_PRICE, ["products"] = products.DeepClone(),
                ["tournament_rewards"] = tournamentRewards.DeepClone(),
            };
            return reply;
        }

        Player NewPlayer(string name, Dictionary<string, string> f) {
            Player p = new Player { id = players.Count + 1, secret = Guid.NewGuid().ToString("N"), name = name, pais = Get(f, "pais") };
            int.TryParse(Get(f, "franchise_id"), out p.franchise);
            // A starting collection: sixteen common cards, which are the line-up, and four rare ones.
            while (p.collection.Count < 16) AddCard(p, DrawCard(1), false);
            p.lineUp.UnionWith(p.collection.Keys);
            while (p.collection.Count < 20) AddCard(p, DrawCard(2), false);
            NewMissions(p);
            players.Add(p);
            return p;
        }

        JsonObject Register(Player current, Dictionary<string, string> f) {
            if (Get(f, "nombre").Trim().Length < 3) return Status(REFUSED);
            Player p = NewPlayer(Get(f, "nombre").Trim(), f);
            p.idFB = Get(f, "id_fb");
            p.email = Get(f, "email");
            KeepDeviceToken(p, Get(f, "device_token"));
            return Session(p);
        }

        JsonObject Login(Player current, Dictionary<string, string> f) {
            Player p = players.FirstOrDefault(x => x.id.ToString() == Get(f, "id_user") && x.secret == Get(f, "secret"));
            return p == null ? Status(NOT_FOUND) : Session(p);
        }

        // The account linked to the Facebook id; else the current account, which gets linked; else a new one.
        JsonObject LoginFacebook(Player current, Dictionary<string, string> f) {
            string idFB = Get(f, "id_fb");
            if (idFB == "") return Status(REFUSED);
            Player p = players.FirstOrDefault(x => x.idFB == idFB) ?? current ?? NewPlayer(Get(f, "nombre"), f);
            p.idFB = idFB;
            KeepDeviceToken(p, Get(f, "device_token"));
            return Session(p);
        }

        JsonObject Logout(Player p, Dictionary<string, string> f) { p.idFB = ""; return Ok(); }

        JsonObject StoreEmail(Player p, Dictionary<string, string> f) { p.email = Get(f, "email"); return Ok(); }

        JsonObject StoreDeviceToken(Player p, Dictionary<string, string> f) { KeepDeviceToken(p, Get(f, "token")); return Ok(); }

        // The token that the push service gave the player's device, for the pushes sent to it.
        static void KeepDeviceToken(Player p, string token) {
            if (token == "") return;
            p.deviceToken = token;
            Console.WriteLine("[GameServer] player " + p.id + " device token " + token);
        }

        JsonObject VideoSeen(Player p, Dictionary<string, string> f) {
            int.TryParse(Get(f, "coins"), out int coins);
            p.coins += Math.Max(0, coins);
            JsonObject reply = Ok();
            reply["Users"] = new JsonObject { ["coins"] = p.coins };
            return reply;
        }

        JsonObject StoreSelection(Player p, Dictionary<string, string> f) {
            List<int> ids = Get(f, "players").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
            if (ids.Count != 16 || ids.Any(id => !p.collection.ContainsKey(id))) return Status(REFUSED);
            p.lineUp.Clear();
            p.lineUp.UnionWith(ids);
            return Ok();
        }

        // ---- Matches ----

        static readonly string[] rivalNames = { "Kestrel", "Nomad", "Quasar", "Ember", "Tundra", "Vortex", "Lynx", "Comet" };

        // Better divisions (lower numbers) meet rivals with rarer cards.
        static int[] LeagueWeights(int league) {
            int level = Math.Max(0, 20 - league);
            return new[] { 60, 20 + level, 10 + level, 2 + level / 2, level / 4 };
        }

        JsonObject GetRival(Player p, Dictionary<string, string> f) {
            int.TryParse(Get(f, "league"), out int league);
            JsonObject reply = Ok();
            reply["Matches"] = new JsonObject { ["players"] = LineUp(LeagueWeights(league)), ["name"] = rivalNames[random.Next(rivalNames.Length)] };
            return reply;
        }

        JsonObject StartMatch(Player p, Dictionary<string, string> f) {
            JsonObject reply = Ok();
            reply["key"] = "match-" + (++matches);
            return reply;
        }

        /// <summary>
        /// The match statistics as the game's CryptManager sends them: base64 of the IV and the AES-256-CBC cipher text,
        /// with the game's key.
        /// </summary>
        static MatchStatistics Statistics(string encrypted) {
            byte[] message = Convert.FromBase64String(encrypted);
            using (Aes aes = Aes.Create()) {
                aes.Key = Encoding.UTF8.GetBytes(Config.cryptKey);
                byte[] plain = aes.DecryptCbc(message.AsSpan(16), message.AsSpan(0, 16), PaddingMode.PKCS7);
                return JsonSerializer.Deserialize<MatchStatistics>(plain, new JsonSerializerOptions { IncludeFields = true });
            }
        }

        /// <summary>
        /// Keeps what the match changes, as the end screens count it: the flips' coins always; in the league the win or
        /// draw bonus and a star won or lost; in a tournament the round; the missions of a match played to its end. A
        /// match left or forfeited (has_left above 0) is the loss the game shows.
        /// </summary>
        JsonObject StoreMatchResult(Player p, Dictionary<string, string> f, string service) {
            MatchStatistics stats;
            try { stats = Statistics(Get(f, "stats")); } catch (Exception) { return Status(REFUSED); }
            int.TryParse(Get(f, "has_left"), out int hasLeft);
            bool left = hasLeft > 0, won = !left && stats.PartidoGanado, drawn = !left && stats.PartidoEmpatado;
            Console.WriteLine("[GameServer] player " + p.id + " " + service + " result " + stats.localScore + "-" + stats.awayScore + " has_left " + hasLeft);
            p.coins += stats.localScore * Config.coinsFlip;
            if (service == "Tournaments") {
                // As Tournament.WinMatch: a round won leads to the next, the final won is kept; a draw is played again.
                if (won && p.round < FINAL) { p.round++; p.roundStatus = NOT_PLAYED; }
                else p.roundStatus = won ? WON : drawn ? NOT_PLAYED : LOST;
            } else if (!stats.isFriend) {
                p.coins += won ? Config.coinsWin : drawn ? Config.coinsDraw : 0;
                if (won) IncreaseStars(p);
                else if (!drawn) ReduceStars(p);
            }
            if (!left) {
                DailyRewardsManager missions = new DailyRewardsManager(SimpleJSON.JSON.Parse(DailyRewardsData(p).ToJsonString()));
                missions.ProgressMissions(stats);
                for (int i = 0; i < p.missions.Count; i++) p.missions[i].quantity = missions.missions[i].quantity;
            }
            JsonObject reply = Ok();
            reply[service] = new JsonObject { ["coins_limit_reached"] = false, ["coins_limit_just_reached"] = false, ["legend_rank"] = LegendRank(p) };
            return reply;
        }

        // A legend player's place among the legend players, by the counter User's rules keep there (a win lowers it); 0 outside.
        int LegendRank(Player p) {
            if (p.league != DivisionManager.LEGEND_DIVISION) return 0;
            return 1 + players.Count(o => o.league == DivisionManager.LEGEND_DIVISION && (o.stars < p.stars || o.stars == p.stars && o.id < p.id));
        }

        // User.IncreaseStars and User.IncreaseDivisionLeague: past the league's stars the player goes up a division.
        static void IncreaseStars(Player p) {
            if (p.league <= 0) { p.stars--; return; }
            p.stars++;
            if (p.stars > DivisionData.GetNumStarsInLeague(p.league)) {
                p.league--;
                if (p.league > DivisionManager.LEGEND_DIVISION) p.stars = 1;
                p.maxLeague = Math.Min(p.maxLeague, p.league);
            }
        }

        // User.ReduceStars and User.ReduceDivisionLeague: no star is lost from division 16 up, no division from 15 up.
        static void ReduceStars(Player p) {
            if (p.league >= 16) return;
            p.stars--;
            if (p.stars < 0) {
                p.stars = 0;
                if (p.league >= 15) return;
                p.league++;
                p.stars = DivisionData.GetNumStarsInLeague(p.league) - 1;
            }
        }

        // ---- Packs and collection ----

        JsonObject PacksState(Player p) {
            return new JsonObject { ["coins"] = p.coins, ["pending_packs"] = p.pendingPacks, ["pending_packs_premium"] = p.pendingPacksPremium };
        }

        JsonObject BuyPack(Player p, bool premium) {
            int price = premium ? PREMIUM_PACK_PRICE : PACK_PRICE;
            if (p.coins < price) return Status(NOT_ENOUGH_COINS);
            p.coins -= price;
            if (premium) p.pendingPacksPremium++; else p.pendingPacks++;
            JsonObject reply = Ok();
            reply["Packs"] = PacksState(p);
            return reply;
        }

        // A pack holds five cards: mostly common in a basic pack, of higher rarities in a premium one.
        JsonObject OpenPack(Player p, bool premium) {
            if ((premium ? p.pendingPacksPremium : p.pendingPacks) <= 0) return Status(REFUSED);
            if (premium) p.pendingPacksPremium--; else p.pendingPacks--;
            int[] weights = premium ? new[] { 0, 50, 30, 15, 5 } : new[] { 70, 20, 8, 2, 0 };
            JsonArray drawn = new JsonArray();
            for (int i = 0; i < 5; i++) {
                int id = DrawCard(DrawRarity(weights));
                bool shiny = random.Next(20) == 0;
                AddCard(p, id, shiny);
                drawn.Add(new JsonObject { ["id"] = id, ["shiny"] = shiny });
            }
            JsonObject state = PacksState(p);
            state["cards"] = drawn;
            JsonObject reply = Ok();
            reply["Packs"] = state;
            return reply;
        }

        // A repeated copy sells for CARD_SELL_PRICE coins per rarity level; the last copy cannot be sold.
        JsonObject DestroyCard(Player p, Dictionary<string, string> f) {
            int.TryParse(Get(f, "id"), out int id);
            if (!p.collection.TryGetValue(id, out var owned) || owned.quantity <= 1) return Status(REFUSED);
            p.collection[id] = (owned.quantity - 1, owned.shiny);
            p.coins += CARD_SELL_PRICE * cards.First(c => c.id == id).rarity;
            JsonObject reply = Ok();
            reply["Collection"] = new JsonObject { ["id"] = id, ["coins"] = p.coins, ["quantity"] = owned.quantity - 1 };
            return reply;
        }

        // ---- Purchases ----

        JsonObject InsertTemporalPayment(Player p, Dictionary<string, string> f) {
            int.TryParse(Get(f, "id_product"), out int product);
            if (!products.Any(x => (string)x["id"] == product.ToString())) return Status(NOT_FOUND);
            string reference = "pay-" + Guid.NewGuid().ToString("N");
            payments[reference] = (p, product);
            JsonObject reply = Ok();
            reply["InAPPPurchases"] = new JsonObject { ["referencia"] = reference };
            return reply;
        }

        // A purchase counts once, with the store's receipt; what it bought is given here.
        JsonObject ValidatePayment(Player p, Dictionary<string, string> f) {
            if (!payments.TryGetValue(Get(f, "referencia"), out var payment) || payment.player != p || Get(f, "receipt") == "") return Status(REFUSED);
            payments.Remove(Get(f, "referencia"));
            JsonNode product = products.First(x => (string)x["id"] == payment.product.ToString());
            int packs = int.Parse((string)product["packs"]);
            JsonObject item = new JsonObject();
            switch (int.Parse((string)product["tipo"])) {
                case PRODUCT_PACK: p.pendingPacks += packs; break;
                case PRODUCT_PACK_PREMIUM: p.pendingPacksPremium += packs; break;
                case PRODUCT_OFFER:
                    p.offerBought = true;
                    p.pendingPacks += OFFER_PACKS;
                    p.coins += OFFER_COINS;
                    AddCard(p, StarterOfferCard, false);
                    break;
                case PRODUCT_TOURNAMENT:
                    EnterTournament(p);
                    item["tournaments"] = TournamentState(p);
                    break;
            }
            p.payer = true;
            JsonObject reply = Ok();
            reply["InAPPPurchases"] = new JsonObject { ["item"] = item };
            return reply;
        }

        // ---- Tournaments ----

        void EnterTournament(Player p) {
            p.inTournament = true;
            p.round = 1;
            p.roundStatus = 0;
            p.tournamentPlayers = LineUp(new[] { 30, 30, 25, 12, 3 });
        }

        JsonObject TournamentState(Player p) {
            return new JsonObject {
                ["players"] = p.tournamentPlayers, ["round"] = p.round.ToString(), ["round_status"] = p.roundStatus.ToString(),
                ["status"] = p.inTournament ? "1" : "0", ["id_fb_rivals"] = "", ["coins_limit_reached"] = false, ["coins_limit_just_reached"] = false
            };
        }

        JsonObject TournamentData(Player p, Dictionary<string, string> f) {
            if (!p.inTournament) return Status(NOT_REGISTERED);
            JsonObject reply = Ok();
            reply["Tournaments"] = TournamentState(p);
            return reply;
        }

        // The first tournament is free; later ones cost coins.
        JsonObject TournamentRegister(Player p, Dictionary<string, string> f) {
            if (p.freeTournament != 0) {
                if (p.coins < TOURNAMENT_PRICE) return Status(NOT_ENOUGH_COINS);
                p.coins -= TOURNAMENT_PRICE;
            }
            p.freeTournament = 1;
            EnterTournament(p);
            JsonObject reply = Ok();
            reply["Tournaments"] = TournamentState(p);
            return reply;
        }

        // The reward of the last round won (none before a win), its packs credited.
        JsonObject TournamentReward(Player p, Dictionary<string, string> f) {
            if (!p.inTournament) return Status(NOT_REGISTERED);
            p.inTournament = false;
            int wins = p.round - (p.roundStatus == WON ? 0 : 1);
            JsonObject reward = wins == 0 ? Reward(REWARD_PACKS, 0) : (JsonObject)tournamentRewards[wins - 1].DeepClone();
            if ((int)reward["type"] == REWARD_PACKS) p.pendingPacks += (int)reward["quantity"];
            JsonObject reply = Ok();
            reply["Tournaments"] = reward;
            return reply;
        }

        // ---- Daily rewards ----

        // Of any type that the game counts; a card reward only where the set has none, as the client reads one.
        Mission NewMission(int id, IEnumerable<Mission> others) {
            int type = random.Next(1, missionRequired.Length);
            bool player = random.Next(3) == 0 && !others.Any(m => m.rewardType == REWARD_PLAYER);
            return new Mission { id = id, type = type, required = missionRequired[type], rewardType = player ? REWARD_PLAYER : REWARD_COINS, rewardQuantity = player ? DrawCard(2) : 100 };
        }

        void NewMissions(Player p) {
            p.missions = new List<Mission>();
            for (int i = 1; i <= 3; i++) p.missions.Add(NewMission(i, p.missions));
        }

        JsonObject DailyRewardsData(Player p) {
            return new JsonObject {
                ["missions"] = new JsonArray(p.missions.Select(m => (JsonNode)new JsonObject {
                    ["id"] = m.id, ["level"] = 1, ["type"] = m.type, ["quantity_required"] = m.required, ["quantity"] = m.quantity,
                    ["reward"] = Reward(m.rewardType, m.rewardQuantity), ["is_special"] = false, ["first_time"] = false
                }).ToArray()),
                ["next_day"] = Math.Max(0, (p.nextDay - DateTime.UtcNow).TotalSeconds),
                ["next_replace"] = Math.Max(0, (p.nextReplace - DateTime.UtcNow).TotalSeconds),
            };
        }

        JsonObject DailyRewards(Player p) {
            if (p.missions.Count == 0 && DateTime.UtcNow >= p.nextDay) NewMissions(p);
            JsonObject reply = DailyRewardsData(p);
            reply["status"] = OK;
            return reply;
        }

        JsonObject ReplaceMission(Player p, Dictionary<string, string> f) {
            int index = p.missions.FindIndex(m => m.id.ToString() == Get(f, "id"));
            if (index < 0 || DateTime.UtcNow < p.nextReplace) return Status(REFUSED);
            p.missions[index] = NewMission(p.missions.Max(m => m.id) + 1, p.missions.Where((m, i) => i != index));
            p.nextReplace = DateTime.UtcNow.AddDays(1);
            return DailyRewards(p);
        }

        // Once every mission of the set is done, its reward is paid and the next set comes tomorrow.
        JsonObject DailyReward(Player p, Dictionary<string, string> f) {
            if (p.missions.Count == 0 || p.missions.Any(m => m.quantity < m.required)) return Status(REFUSED);
            foreach (Mission m in p.missions) {
                if (m.rewardType == REWARD_COINS) p.coins += m.rewardQuantity;
                else AddCard(p, m.rewardQuantity, false);
            }
            p.missions.Clear();
            p.nextDay = DateTime.UtcNow.AddDays(1);
            return DailyRewards(p);
        }
    }
}
