// Stand-in game server: the in-memory state of the lobby and its request handlers. Each public
// method `message.ResX Name(message.ReqX req, Lobby client)` answers one request (Lobby finds it by
// the request type). The handlers are split by area: State.cs (users, login, account),
// State.Home.cs (follows, time rewards, highlight, missions, tweets, rankings),
// State.Cards.cs (cards, decks, heroes, gacha, battle results), State.Rooms.cs (custom and arena
// rooms, rank matching, competitions, chat, guilds). Requests it can't serve fail with a session
// result (ServerError). Callers hold the lock on this object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    public partial class State
    {
        /// <summary>One registered player and everything the server keeps for them.</summary>
        public sealed class Account
        {
            public structure.User user;
            public List<structure.CardInfo> cards = new List<structure.CardInfo>();
            public List<structure.DeckInfo> decks = new List<structure.DeckInfo>();
            public List<structure.HeroInfo> heroes = new List<structure.HeroInfo>();
            public List<int> tutorials = new List<int>();
            public List<structure.TimeReward> timeRewards = new List<structure.TimeReward>();
            public Dictionary<int, bool> follows = new Dictionary<int, bool>();   // followed userId -> favorite
            public List<structure.Mission> missions = new List<structure.Mission>();
            public List<structure.CardGacha> cardGachas = new List<structure.CardGacha>();
            public List<structure.HeroGacha> heroGachas = new List<structure.HeroGacha>();
            public List<structure.TicketInfo> tickets = new List<structure.TicketInfo>();
            public List<int> icons = new List<int>();
            public List<int> phrases = new List<int>();
            public List<common.BattleScore> battleScores = new List<common.BattleScore>();
            // Each recorded score's battle result and team rank (0 for a single battle, which has none).
            public Dictionary<common.BattleScore, (common.BattleResult result, int teamRank)> battleResults = new Dictionary<common.BattleScore, (common.BattleResult result, int teamRank)>();
            public List<structure.SingleBoard> singleBoards = new List<structure.SingleBoard>();
            public List<structure.UserMedalInfo> userMedals = new List<structure.UserMedalInfo>();
            public List<structure.RewardLoginStraight> loginRewards = new List<structure.RewardLoginStraight>();
            public List<structure.RewardLoginStraight> loginRewardsToday = new List<structure.RewardLoginStraight>();
            public int good, bad;
            public Lobby client;
        }

        readonly Dictionary<int, Account> accounts = new Dictionary<int, Account>();
        readonly Dictionary<string, int> userIdBySno = new Dictionary<string, int>();
        readonly Dictionary<string, int> transferCodes = new Dictionary<string, int>();
        readonly Random random = new Random();
        int nextUserId = 1;

        /// <summary>Server time in seconds since 1970 (UTC).</summary>
        public int UnixNow()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>The connection closed: the player leaves every room and queue they were in.</summary>
        public void Disconnected(Lobby l)
        {
            if (l.UserId == 0) return;
            Account a;
            if (accounts.TryGetValue((int)l.UserId, out a) && a.client == l)
            {
                LeaveAllRooms(a);
                a.client = null;
            }
        }

        /// <summary>The logged-in player of this connection, or the session error NOT logged in.</summary>
        Account Me(Lobby client)
        {
            Account a;
            if (client.UserId == 0 || !accounts.TryGetValue((int)client.UserId, out a)) throw new ServerError(packet.Result.ERROR);
            return a;
        }

        Account Find(int userId)
        {
            Account a;
            if (!accounts.TryGetValue(userId, out a)) throw new ServerError(packet.Result.ERROR);
            return a;
        }

        static structure.Profile ProfileOf(structure.User u)
        {
            return new structure.Profile
            {
                userId = u.userId, name = u.name, battleRank = u.battleRank, followNum = u.followNum, followerNum = u.followerNum,
                lastLogin = u.lastLogin, mainHeroId = u.mainHeroId, isPrime = u.primeEndDate > 0,
            };
        }

        // ---- login sequence ----

        /// <summary>The web view server that ResAuth names: the stand-in's own HTTP end.</summary>
        public string WebViewUrl = "";

        public message.ResAuth Auth(message.ReqAuth req, Lobby client)
        {
            int userId = 0;
            bool known = !string.IsNullOrEmpty(req.sno) && userIdBySno.TryGetValue(req.sno, out userId);
            return new message.ResAuth { isRegisterd = known, userId = userId, serverRevision = 0, webViewUrl = WebViewUrl, assetBundleServerUrl = "" };
        }

        public message.ResCreateUser CreateUser(message.ReqCreateUser req, Lobby client)
        {
            if (string.IsNullOrEmpty(req.sno) || string.IsNullOrEmpty(req.name)) throw new ServerError(packet.Result.ERROR);
            if (userIdBySno.ContainsKey(req.sno)) throw new ServerError(packet.Result.ALREADY_USER_ERR);
            var a = new Account();
            int id = nextUserId++;
            a.user = new structure.User
            {
                userId = id, sno = req.sno, name = req.name, iconNo = req.iconNo, lastLogin = UnixNow(),
                friendCode = id.ToString("D8"), inquiryCode = req.sno, mainDeckNo = 0, friendDeckNo = 0,
            };
            var hero = StarterHero();
            a.heroes.Add(new structure.HeroInfo { heroId = hero, costumeNo = 0, costumeList = { 0 } });
            a.user.mainHeroId = hero;
            var deck = new structure.DeckInfo { index = 0 };
            var starter = StarterCards();
            for (int i = 0; i < starter.Length; i++)
            {
                a.cards.Add(new structure.CardInfo { cardId = starter[i], count = 1, acquisitionDate = UnixNow() });
                switch (i)
                {
                    case 0: deck.card1 = starter[i]; break;
                    case 1: deck.card2 = starter[i]; break;
                    case 2: deck.card3 = starter[i]; break;
                    case 3: deck.card4 = starter[i]; break;
                }
            }
            a.decks.Add(deck);
            // The phrase slots: the phrases the master data gives every player (init 1).
            a.user.phrase.AddRange(Master("ExItem_Message").Where(p => IntOf(p, "init") == 1).Select(p => IntOf(p, "id")));
            if (req.iconNo != 0) a.icons.Add(req.iconNo);
            accounts[id] = a;
            userIdBySno[req.sno] = id;
            return new message.ResCreateUser { userId = id };
        }

        /// <summary>
        /// A fixture (tests, --player): a registered player who finished the given tutorials, as the end
        /// of the first tutorial battle (ReqFinishTutorialBattle) leaves them, with its time reward.
        /// </summary>
        public int AddPlayer(string sno, string name, params int[] tutorials)
        {
            var a = accounts[CreateUser(new message.ReqCreateUser { sno = sno, name = name }, null).userId];
            a.tutorials.AddRange(tutorials);
            NewTimeReward(a);
            return a.user.userId;
        }

        /// <summary>A fixture (--money): money the player has (free money, as the shop's packs give).</summary>
        public void GiveMoney(int userId, int money)
        {
            Find(userId).user.moneyFree += money;
        }

        public message.ResLogin Login(message.ReqLogin req, Lobby client)
        {
            var a = Find(req.userId);
            if (a.client != null && a.client != client) LeaveAllRooms(a);
            a.client = client;
            client.UserId = req.userId;
            a.user.lastLogin = UnixNow();
            GiveLoginRewards(a);
            return new message.ResLogin { user = a.user, isMaintenance = false, assetBundleServerUrl = "" };
        }

        public message.ResHeartbeat Heartbeat(message.ReqHeartbeat req, Lobby client)
        {
            return new message.ResHeartbeat();
        }

        public message.ResUser User(message.ReqUser req, Lobby client)
        {
            return new message.ResUser { user = Find(req.userId == 0 ? Me(client).user.userId : req.userId).user };
        }

        /// <summary>The profile screen sends name and icon, the phrase screen the phrases only.</summary>
        public message.ResUpdateProfile UpdateProfile(message.ReqUpdateProfile req, Lobby client)
        {
            var a = Me(client);
            if (req.user == null) throw new ServerError(packet.Result.ERROR);
            if (!string.IsNullOrEmpty(req.user.name))
            {
                a.user.name = req.user.name;
                a.user.iconNo = req.user.iconNo;
            }
            if (req.user.phrase.Count > 0)
            {
                a.user.phrase.Clear();
                a.user.phrase.AddRange(req.user.phrase);
            }
            return new message.ResUpdateProfile { user = a.user };
        }

        public message.ResGetTutorial GetTutorial(message.ReqGetTutorial req, Lobby client)
        {
            var res = new message.ResGetTutorial();
            res.tutorialId.AddRange(Me(client).tutorials);
            return res;
        }

        public message.ResSetTutorial SetTutorial(message.ReqSetTutorial req, Lobby client)
        {
            var a = Me(client);
            foreach (var id in req.tutorialId) if (!a.tutorials.Contains(id)) a.tutorials.Add(id);
            return new message.ResSetTutorial();
        }

        public message.ResGetIcon GetIcon(message.ReqGetIcon req, Lobby client)
        {
            var res = new message.ResGetIcon();
            res.iconIdList.AddRange(Me(client).icons);
            return res;
        }

        public message.ResGetPhrase GetPhrase(message.ReqGetPhrase req, Lobby client)
        {
            var res = new message.ResGetPhrase();
            res.phraseIdList.AddRange(Me(client).phrases);
            return res;
        }

        /// <summary>The player's phrase slots (user.phrase).</summary>
        public message.ResGetPhraseList GetPhraseList(message.ReqGetPhraseList req, Lobby client)
        {
            var res = new message.ResGetPhraseList();
            res.phraseIdList.AddRange(Me(client).user.phrase);
            return res;
        }

        public message.ResSetReviewFlg SetReviewFlg(message.ReqSetReviewFlg req, Lobby client)
        {
            Me(client).user.reviewFlg = req.version;
            return new message.ResSetReviewFlg();
        }

        public message.ResSendErrorReport SendErrorReport(message.ReqSendErrorReport req, Lobby client)
        {
            Console.WriteLine("GameServer: error report from user " + client.UserId);
            foreach (var e in req.errorReport) Console.WriteLine("GameServer:   " + e.text);
            return new message.ResSendErrorReport();
        }

        // ---- account transfer ----

        public message.ResTransferCodeIssue TransferCodeIssue(message.ReqTransferCodeIssue req, Lobby client)
        {
            var a = Me(client);
            foreach (var old in transferCodes.Where(kv => kv.Value == a.user.userId).Select(kv => kv.Key).ToList()) transferCodes.Remove(old);
            string code;
            do code = random.Next(100000000, 999999999).ToString(); while (transferCodes.ContainsKey(code));
            transferCodes[code] = a.user.userId;
            return new message.ResTransferCodeIssue { transferCode = code };
        }

        /// <summary>Moves the account of the code (checked against its name) to this connection's sno.</summary>
        public message.ResTransferAccount TransferAccount(message.ReqTransferAccount req, Lobby client)
        {
            int userId;
            if (req.transferCode == null || !transferCodes.TryGetValue(req.transferCode, out userId)) throw new ServerError(packet.Result.ERROR_TRANSFER_NOT_FOUND);
            var a = accounts[userId];
            if (a.user.name != req.userName) throw new ServerError(packet.Result.ERROR_TRANSFER_WRONG_NAME);
            var me = Me(client);
            if (me.user.userId == userId) throw new ServerError(packet.Result.ERROR_TRANSFER_CANT_ITSELF_TRANSFER);
            transferCodes.Remove(req.transferCode);
            userIdBySno.Remove(a.user.sno);
            userIdBySno[me.user.sno] = userId;
            a.user.sno = me.user.sno;
            return new message.ResTransferAccount { resultCode = 0 };
        }

        // ---- purchases: no payment service here, so nothing is ever paid ----

        /// <summary>A pack bought with real money: there is no payment service, so it is refused.</summary>
        public message.ResChargeItem ChargeItem(message.ReqChargeItem req, Lobby client)
        {
            Me(client);
            throw new ServerError(packet.Result.ERROR);
        }

        public message.ResCheckLimitedPurchase CheckLimitedPurchase(message.ReqCheckLimitedPurchase req, Lobby client)
        {
            var res = new message.ResCheckLimitedPurchase { resultId = 0 };
            res.limitedPurchaseList.AddRange(Me(client).user.limitedPurchaseList);
            return res;
        }

        /// <summary>
        /// Whether the player may buy membership: not during a subscription, nor with PRIME_LOGIN_REWARD
        /// param3 days or more of it left (the client's own check, ShopMenuView.checkLocalPrime).
        /// </summary>
        public message.ResCheckPrime CheckPrime(message.ReqCheckPrime req, Lobby client)
        {
            var u = Me(client).user;
            var result = u.isSubscription && u.primeEndDate > UnixNow() ? packet.Result.ERROR_ALREADY_SUBSCRIPTION
                : (u.primeEndDate - UnixNow()) / 86400 >= AllParam("PRIME_LOGIN_REWARD", 3) ? packet.Result.ERROR_NO_CANCEL : packet.Result.SUCCESS;
            return new message.ResCheckPrime { primeEndDate = u.primeEndDate, resultId = (int)result };
        }

        /// <summary>
        /// Membership paid with charged money (a purchase record of price type 20: price, and param1
        /// days): with too little money the answer carries an error code and the user as they are.
        /// </summary>
        public message.ResBuyPrimeByBitMoney BuyPrimeByBitMoney(message.ReqBuyPrimeByBitMoney req, Lobby client)
        {
            var u = Me(client).user;
            var record = Master("Purchase").FirstOrDefault(r => IntOf(r, "id") == req.purchaseId && IntOf(r, "priceType") == 20);
            if (record.ValueKind == JsonValueKind.Undefined) throw new ServerError(packet.Result.ERROR);
            if (u.moneyCharge < IntOf(record, "price")) return new message.ResBuyPrimeByBitMoney { user = u, errorCode = (int)packet.Result.ERROR };
            u.moneyCharge -= IntOf(record, "price");
            u.primeEndDate = Math.Max(u.primeEndDate, UnixNow()) + IntOf(record, "param1") * 86400;
            return new message.ResBuyPrimeByBitMoney { user = u, errorCode = 0 };
        }

        public message.ResRestoreSubscription RestoreSubscription(message.ReqRestoreSubscription req, Lobby client)
        {
            throw new ServerError(packet.Result.PURCHASE_SUBSCRIPTION_RESTORE_NO_DATA);
        }

        // ---- master data (the JSON tables the game ships, when present) ----

        static List<JsonElement> cardMaster, heroMaster;

        /// <summary>The records of MasterData/cps_Param_<name>.json (or prefix+name) beside the program or in the tree, or none.</summary>
        static List<JsonElement> Master(string name, string prefix = "cps_Param_")
        {
            var file = prefix + name + ".json";
            var dirs = new List<string> { Path.Combine(AppContext.BaseDirectory, "Resources", "MasterData") };
            for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                dirs.Add(Path.Combine(d.FullName, "003_Main", "Resources", "MasterData"));
            foreach (var dir in dirs)
            {
                var path = Path.Combine(dir, file);
                if (!File.Exists(path)) continue;
                using (var doc = JsonDocument.Parse(File.ReadAllText(path)))
                    return doc.RootElement.EnumerateArray().Select(e => e.Clone()).ToList();
            }
            return new List<JsonElement>();
        }

        static int IntOf(JsonElement e, string key)
        {
            JsonElement v;
            return e.TryGetProperty(key, out v) && v.ValueKind == JsonValueKind.Number ? (int)v.GetDouble() : 0;
        }

        static List<JsonElement> Cards { get { return cardMaster ?? (cardMaster = Master("Card")); } }
        static List<JsonElement> Heroes { get { return heroMaster ?? (heroMaster = Master("Hero")); } }

        static readonly int[] defaultCards = { 100001, 100002, 120001, 120002 };

        /// <summary>The starter deck: the Boot defaults, where the card table has them (or has no rows).</summary>
        static int[] StarterCards()
        {
            var ids = Cards.Select(c => IntOf(c, "id")).ToList();
            if (ids.Count == 0) return defaultCards;
            var list = defaultCards.Where(ids.Contains).ToList();
            foreach (var id in ids) if (list.Count < 4 && !list.Contains(id)) list.Add(id);
            return list.ToArray();
        }

        static int StarterHero()
        {
            var ids = Heroes.Select(h => IntOf(h, "id")).ToList();
            return ids.Count == 0 || ids.Contains(40) ? 40 : ids[0];
        }
    }
}
