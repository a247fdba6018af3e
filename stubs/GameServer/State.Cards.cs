// Stand-in game server: cards, decks, heroes, medals, gacha, tickets, single boards and battle results.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class State
    {
        public message.ResGetCardList GetCardList(message.ReqGetCardList req, Lobby client)
        {
            var res = new message.ResGetCardList();
            res.card.AddRange(Me(client).cards);
            return res;
        }

        public message.ResGetDeckList GetDeckList(message.ReqGetDeckList req, Lobby client)
        {
            var res = new message.ResGetDeckList();
            res.deck.AddRange(Me(client).decks);
            return res;
        }

        /// <summary>Stores the decks sent (only cards the player holds) and the main and friend deck numbers.</summary>
        public message.ResSetDeckList SetDeckList(message.ReqSetDeckList req, Lobby client)
        {
            var a = Me(client);
            foreach (var d in req.deck)
            {
                foreach (var id in new[] { d.card1, d.card2, d.card3, d.card4 })
                    if (id != 0 && !a.cards.Any(c => c.cardId == id)) throw new ServerError(packet.Result.ERROR);
                a.decks.RemoveAll(x => x.index == d.index);
                a.decks.Add(d);
            }
            a.decks.Sort((x, y) => x.index.CompareTo(y.index));
            if (a.decks.Any(d => d.index == req.mainDeckNo)) a.user.mainDeckNo = req.mainDeckNo;
            if (a.decks.Any(d => d.index == req.friendDeckNo)) a.user.friendDeckNo = req.friendDeckNo;
            var res = new message.ResSetDeckList();
            res.deck.AddRange(a.decks);
            return res;
        }

        public message.ResGetHeroList GetHeroList(message.ReqGetHeroList req, Lobby client)
        {
            var res = new message.ResGetHeroList();
            res.hero.AddRange(Me(client).heroes);
            return res;
        }

        /// <summary>Sets the main hero and each hero's costume, among the heroes and costumes the player holds.</summary>
        public message.ResSetHeroList SetHeroList(message.ReqSetHeroList req, Lobby client)
        {
            var a = Me(client);
            if (req.mainHeroId != 0)
            {
                if (!a.heroes.Any(h => h.heroId == req.mainHeroId)) throw new ServerError(packet.Result.ERROR);
                a.user.mainHeroId = req.mainHeroId;
            }
            foreach (var v in req.variationlist)
            {
                var h = a.heroes.FirstOrDefault(x => x.heroId == v.heroId);
                if (h == null || (v.variationNo != 0 && !h.costumeList.Contains(v.variationNo))) throw new ServerError(packet.Result.ERROR);
                h.costumeNo = v.variationNo;
            }
            return new message.ResSetHeroList();
        }

        public message.ResGetHeroMedal GetHeroMedal(message.ReqGetHeroMedal req, Lobby client)
        {
            var res = new message.ResGetHeroMedal();
            foreach (var h in Me(client).heroes) res.heroMedalList.AddRange(h.medalList);
            return res;
        }

        public message.ResGetUserMedal GetUserMedal(message.ReqGetUserMedal req, Lobby client)
        {
            var res = new message.ResGetUserMedal();
            res.userMedalList.AddRange(Me(client).userMedals);
            return res;
        }

        /// <summary>
        /// Uses one of the player's medals (of userMedalType: the hero's own, or 0 the free ones) to put a
        /// medal of the hero medal table, of a random colour, into a slot of the hero's costume.
        /// </summary>
        public message.ResSetHeroMedal SetHeroMedal(message.ReqSetHeroMedal req, Lobby client)
        {
            var a = Me(client);
            var h = a.heroes.FirstOrDefault(x => x.heroId == req.heroId);
            var medal = a.userMedals.FirstOrDefault(m => m.medalType == req.userMedalType);
            var medals = Master("Hero_Medal").Select(r => IntOf(r, "id")).ToList();
            if (h == null || medal == null || medal.count <= 0 || medals.Count == 0 || (req.userMedalType != 0 && req.userMedalType != req.heroId))
                throw new ServerError(packet.Result.ERROR);
            medal.count--;
            h.medalList.RemoveAll(m => m.medalIndex == req.heroMedalIndex && m.costumeNo == req.costumeNo);
            var info = new structure.HeroMedalInfo
            {
                heroId = req.heroId, costumeNo = req.costumeNo, medalIndex = req.heroMedalIndex,
                medalId = medals[random.Next(medals.Count)], medalColor = (structure.HeroMedalInfo.Color)random.Next(4),
            };
            h.medalList.Add(info);
            return new message.ResSetHeroMedal { setHeroMedalInfo = info };
        }

        /// <summary>A fixture (--tickets): count of each ticket of the ticket table, and as many free hero medals.</summary>
        public void GiveTickets(int userId, int count)
        {
            var a = Find(userId);
            if (count <= 0) return;
            foreach (var t in Master("Ticket"))
                a.tickets.Add(new structure.TicketInfo { id = IntOf(t, "ticketId"), count = count });
            a.userMedals.Add(new structure.UserMedalInfo { medalType = 0, count = count });
        }

        public message.ResGetTicket GetTicket(message.ReqGetTicket req, Lobby client)
        {
            var res = new message.ResGetTicket();
            res.ticketList.AddRange(Me(client).tickets);
            return res;
        }

        public message.ResGetCardGachaList GetCardGachaList(message.ReqGetCardGachaList req, Lobby client)
        {
            var res = new message.ResGetCardGachaList();
            res.gacha.AddRange(Me(client).cardGachas);
            return res;
        }

        public message.ResGetHeroGachaList GetHeroGachaList(message.ReqGetHeroGachaList req, Lobby client)
        {
            var res = new message.ResGetHeroGachaList();
            res.gacha.AddRange(Me(client).heroGachas);
            return res;
        }

        /// <summary>Pays the cost (free money first) or refuses when the player has too little.</summary>
        static void Pay(Account a, int cost)
        {
            if (cost < 0 || a.user.moneyFree + a.user.moneyCharge < cost) throw new ServerError(packet.Result.ERROR);
            int free = Math.Min(cost, a.user.moneyFree);
            a.user.moneyFree -= free;
            a.user.moneyCharge -= cost - free;
        }

        /// <summary>
        /// Pays a gacha's price in its currency (the gacha table's): 1000 free, 10 money (free money
        /// first), 20 paid money only, 30 and 40 tickets of that id. Refuses when the player has too
        /// little; returns the ticket used, if any.
        /// </summary>
        static structure.TicketInfo PayGacha(Account a, int currency, int price, int ticketId)
        {
            if (currency == 1000 || price <= 0) return null;
            if (currency == 30 || currency == 40)
            {
                var t = a.tickets.FirstOrDefault(x => x.id == ticketId);
                if (t == null || t.count < price) throw new ServerError(packet.Result.ERROR);
                t.count -= price;
                return t;
            }
            int free = currency == 10 ? Math.Min(price, a.user.moneyFree) : 0;
            if (free + a.user.moneyCharge < price) throw new ServerError(packet.Result.ERROR);
            a.user.moneyFree -= free;
            a.user.moneyCharge -= price - free;
            return null;
        }

        /// <summary>The first master row of that table whose key column holds id.</summary>
        static System.Text.Json.JsonElement Row(string table, string key, int id)
        {
            foreach (var r in Master(table)) if (IntOf(r, key) == id) return r;
            throw new ServerError(packet.Result.ERROR);
        }

        /// <summary>Adds one copy of a card; returns the card's new state.</summary>
        structure.CardInfo AddCard(Account a, int cardId)
        {
            var c = a.cards.FirstOrDefault(x => x.cardId == cardId);
            if (c == null)
            {
                c = new structure.CardInfo { cardId = cardId, acquisitionDate = UnixNow() };
                a.cards.Add(c);
            }
            c.count++;
            return c;
        }

        /// <summary>A card of the card table, or of the starter set when the table is absent; for a gacha (a given), one the player lacks while there is one.</summary>
        int DrawCard(Account a = null)
        {
            var ids = Cards.Select(c => IntOf(c, "id")).Where(id => id != 0).ToList();
            if (ids.Count == 0) ids = defaultCards.ToList();
            var missing = ids.Where(id => a != null && !a.cards.Any(c => c.cardId == id)).ToList();
            if (missing.Count > 0) ids = missing;
            return ids[random.Next(ids.Count)];
        }

        public message.ResPlayCardGacha PlayCardGacha(message.ReqPlayCardGacha req, Lobby client)
        {
            var a = Me(client);
            // The price is the gacha's price row's: the button whose count was asked for.
            var price = Row("Card_Gacha_Price", "gachaId", req.gachaId);
            int button = IntOf(price, "button1Count") == req.playNum ? 1 : IntOf(price, "button2Count") == req.playNum ? 2 : 0;
            if (button == 0 || req.playNum <= 0) throw new ServerError(packet.Result.ERROR);
            int num = req.playNum;
            var ticket = PayGacha(a, IntOf(Row("Card_Gacha", "id", req.gachaId), "currency"), IntOf(price, "button" + button + "Price"), IntOf(price, "button" + button + "Ticket"));
            var g = a.cardGachas.FirstOrDefault(x => x.gachaId == req.gachaId);
            if (g == null) a.cardGachas.Add(g = new structure.CardGacha { gachaId = req.gachaId });
            g.total_count += num;
            g.current_count += num;
            g.last_play_date = UnixNow();
            var res = new message.ResPlayCardGacha { gachaInfo = g, moneyCharge = a.user.moneyCharge, moneyFree = a.user.moneyFree, ticketHeroGacha = a.user.ticketHeroGacha, totalBattleExp = a.user.battleExp };
            for (int i = 0; i < num; i++)
            {
                var c = AddCard(a, DrawCard(a));
                res.forEffect.Add(new structure.CardInfo { cardId = c.cardId, count = 1, acquisitionDate = c.acquisitionDate });
                res.addBbattleExp.Add(0);   // a draw adds no battle exp (totalBattleExp stays)
                res.forUpdate.RemoveAll(x => x.cardId == c.cardId);
                res.forUpdate.Add(c);
            }
            if (ticket != null) res.useTicketInfo.Add(ticket);
            return res;
        }

        public message.ResPlayHeroGacha PlayHeroGacha(message.ReqPlayHeroGacha req, Lobby client)
        {
            var a = Me(client);
            var ids = Heroes.Select(h => IntOf(h, "id")).Where(id => id != 0).ToList();
            var missing = ids.Where(id => !a.heroes.Any(h => h.heroId == id)).ToList();
            if (missing.Count == 0) throw new ServerError(packet.Result.ERROR);
            var price = Row("Hero_Gacha_Price", "gachaId", req.gachaId);
            var ticket = PayGacha(a, IntOf(Row("Hero_Gacha", "id", req.gachaId), "currency"), IntOf(price, "price"), IntOf(price, "ticketId"));
            var g = a.heroGachas.FirstOrDefault(x => x.gachaId == req.gachaId);
            if (g == null) a.heroGachas.Add(g = new structure.HeroGacha { gachaId = req.gachaId });
            g.total_count++;
            g.last_play_date = UnixNow();
            var hero = new structure.HeroInfo { heroId = missing[0], costumeNo = 0, costumeList = { 0 } };   // the first the player lacks
            a.heroes.Add(hero);
            var res = new message.ResPlayHeroGacha { gachaInfo = g, moneyCharge = a.user.moneyCharge, moneyFree = a.user.moneyFree, ticketHeroGacha = a.user.ticketHeroGacha, totalBattleExp = a.user.battleExp, ticketInfo = ticket };
            res.forEffect.Add(hero);
            res.hero.AddRange(a.heroes);
            return res;
        }

        public message.ResGetSingleBoardList GetSingleBoardList(message.ReqGetSingleBoardList req, Lobby client)
        {
            var res = new message.ResGetSingleBoardList();
            res.singleBoard.AddRange(Me(client).singleBoards);
            return res;
        }

        public message.ResGetFriendDeck GetFriendDeck(message.ReqGetFriendDeck req, Lobby client)
        {
            var res = new message.ResGetFriendDeck();
            // No ids asked for (the single challenge's helpers): the decks of everyone the player follows.
            foreach (var id in req.followUserId.Count > 0 ? req.followUserId : Me(client).follows.Keys.ToList())
            {
                Account f;
                if (!accounts.TryGetValue(id, out f)) continue;
                res.deckList.Add(new structure.FriendDeckInfo { user = f.user, heroInfo = f.heroes.FirstOrDefault(h => h.heroId == f.user.mainHeroId), deckInfo = BattleDeck(f, f.user.friendDeckNo) });
            }
            return res;
        }

        static structure.BattleDeckInfo BattleDeck(Account a, int deckNo)
        {
            var d = a.decks.FirstOrDefault(x => x.index == deckNo) ?? a.decks.FirstOrDefault();
            if (d == null) return new structure.BattleDeckInfo();
            Func<int, structure.CardInfo> card = id => a.cards.FirstOrDefault(c => c.cardId == id) ?? new structure.CardInfo { cardId = id };
            return new structure.BattleDeckInfo { card1 = card(d.card1), card2 = card(d.card2), card3 = card(d.card3), card4 = card(d.card4) };
        }

        // ---- battle results ----

        public message.ResFinishBattle FinishBattle(message.ReqFinishBattle req, Lobby client)
        {
            var a = Me(client);
            var res = new message.ResFinishBattle { user = a.user, rankResult = message.ResFinishBattle.RankResult.LOSE };
            FinishReplay(req);
            if (req.isAudience) return res;
            RoomBattleFinished(req, a);
            AddScore(a, req.score, req.useHeroId, req.result, req.teamRank);
            if (req.isUpdateMainDeckHero)
            {
                if (a.heroes.Any(h => h.heroId == req.mainHeroId)) a.user.mainHeroId = req.mainHeroId;
                if (a.decks.Any(d => d.index == req.mainDeckId)) a.user.mainDeckNo = req.mainDeckId;
            }
            if (req.result == common.BattleResult.Win)
            {
                res.rankResult = message.ResFinishBattle.RankResult.WIN;
                res.addBattlePoint = 1;
                a.user.battlePoint += 1;
                var tr = NewTimeReward(a);
                if (tr != null) res.newTimeReward.Add(tr);
            }
            return res;
        }

        /// <summary>Records a battle's score under the hero that fought it, at the time the battle ends, with its result and team rank.</summary>
        void AddScore(Account a, common.BattleScore score, int heroId, common.BattleResult result, int teamRank)
        {
            if (score == null) return;
            score.heroId = heroId;
            score.timeSeconds = UnixNow();
            a.battleScores.Add(score);
            a.battleResults[score] = (result, teamRank);
        }

        public message.ResFinishSingleBattle FinishSingleBattle(message.ReqFinishSingleBattle req, Lobby client)
        {
            var a = Me(client);
            AddScore(a, req.score, req.heroId, req.result, 0);
            var board = a.singleBoards.FirstOrDefault(b => b.heroId == req.heroId);
            if (board == null) a.singleBoards.Add(board = new structure.SingleBoard { heroId = req.heroId });
            // The board lists the hero's challenges in order (challenge n at index n, 0-15 as the board's
            // cells) up to the one played, which playing opens.
            while (board.challengeList.Count <= req.challengeNo)
                board.challengeList.Add(new structure.SingleChallenge { challengeNo = board.challengeList.Count, state = structure.SingleChallenge.State.LOCK });
            var ch = board.challengeList[req.challengeNo];
            if (ch.state == structure.SingleChallenge.State.LOCK) ch.state = structure.SingleChallenge.State.OPEN;
            var res = new message.ResFinishSingleBattle { user = a.user };
            // Cleared by a won battle that met the challenge's condition (a rule 1 challenge reports its
            // condition met whatever the result; the result screen reads both). The client takes a new
            // clear from the answer's board, the challenge still OPEN there, and marks it CLEAR itself
            // (AcBattleGuiController): the answer is the board as played on, none when nothing is cleared.
            if (req.result == common.BattleResult.Win && req.isChallengeSuccess && ch.state == structure.SingleChallenge.State.OPEN)
            {
                res.newSingleBoard = new structure.SingleBoard { heroId = board.heroId };
                res.newSingleBoard.challengeList.AddRange(board.challengeList.Select(c => new structure.SingleChallenge { challengeNo = c.challengeNo, state = c.state }));
                ch.state = structure.SingleChallenge.State.CLEAR;
            }
            return res;
        }

        /// <summary>Records the tutorial ids (100 and 1000) and gives the first time reward.</summary>
        public message.ResFinishTutorialBattle FinishTutorialBattle(message.ReqFinishTutorialBattle req, Lobby client)
        {
            var a = Me(client);
            foreach (var id in req.tutorialId) if (!a.tutorials.Contains(id)) a.tutorials.Add(id);
            var res = new message.ResFinishTutorialBattle();
            var tr = NewTimeReward(a);
            if (tr != null) res.newTimeReward.Add(tr);
            return res;
        }

        /// <summary>
        /// The board shown reports its cells cleared since (CLEAR): they become COMPLETE, and the answer
        /// names the lines they complete (0-3 the rows, cells no*4+i; 4-7 the columns, cells no-4+i*4).
        /// </summary>
        public message.ResFinishHeroChallenge FinishHeroChallenge(message.ReqFinishHeroChallenge req, Lobby client)
        {
            var res = new message.ResFinishHeroChallenge();
            var board = Me(client).singleBoards.FirstOrDefault(b => b.heroId == req.heroId);
            if (board == null) return res;
            var reported = board.challengeList.Where(c => req.challengeNo.Contains(c.challengeNo) && c.state == structure.SingleChallenge.State.CLEAR).ToList();
            reported.ForEach(c => c.state = structure.SingleChallenge.State.COMPLETE);
            for (int no = 0; no < 8; no++)
            {
                var cells = Enumerable.Range(0, 4).Select(i => no <= 3 ? no * 4 + i : no - 4 + i * 4).ToList();
                if (reported.Any(c => cells.Contains(c.challengeNo))
                    && board.challengeList.Count(c => cells.Contains(c.challengeNo) && c.state == structure.SingleChallenge.State.COMPLETE) == 4)
                    res.challengeLineNo.Add(no);
            }
            return res;
        }

        public message.ResGetBattleScore GetBattleScore(message.ReqGetBattleScore req, Lobby client)
        {
            var res = new message.ResGetBattleScore();
            res.battleScores.AddRange(Me(client).battleScores);
            return res;
        }

        /// <summary>
        /// Sums the player's recorded battle scores per hero, with the battles won and the won ones of team rank 1
        /// (the winning team's best score: its MVP).
        /// </summary>
        public message.ResGetBattleScoreTotal GetBattleScoreTotal(message.ReqGetBattleScoreTotal req, Lobby client)
        {
            var res = new message.ResGetBattleScoreTotal();
            var a = Me(client);
            foreach (var g in a.battleScores.GroupBy(s => s.heroId))
            {
                res.battleScoreTotals.Add(new structure.BattleScoreTotal
                {
                    heroId = g.Key, battleCount = g.Count(),
                    winCount = g.Count(s => a.battleResults[s].result == common.BattleResult.Win),
                    bestPlayerCount = g.Count(s => a.battleResults[s] == (common.BattleResult.Win, 1)),
                    assistCount = g.Sum(s => s.assistCount), captureCount = g.Sum(s => s.captureCount), cardSkillCount = g.Sum(s => s.cardSkillCount),
                    deathCount = g.Sum(s => s.deathCount), expandingAreaTimeSeconds = g.Sum(s => s.expandingAreaTimeSeconds), heal = g.Sum(s => s.heal),
                    killAssistCount = g.Sum(s => s.killAssistCount), killCount = g.Sum(s => s.killCount), movingDistance = g.Sum(s => s.movingDistance),
                    receivedDamage = g.Sum(s => s.receivedDamage), sentDamage = g.Sum(s => s.sentDamage), specialSkillCount = g.Sum(s => s.specialSkillCount),
                });
            }
            return res;
        }

        // ---- replays: the relay's recordings of the battles that reported their finish ----

        /// <summary>The battle relay, whose recordings are the replays.</summary>
        public Relay Relay;

        /// <summary>
        /// The latest finished battles, newest first; featured: ranked and custom ones apart, the most
        /// lands captured first.
        /// </summary>
        public message.ResGetReplay GetReplay(message.ReqGetReplay req, Lobby client)
        {
            Me(client);
            List<structure.BattleReplayInfo> finished;
            lock (Relay.Recordings)
                finished = Relay.Recordings.Values.Where(r => r.Finished && r.Count > 0).Select(r => r.Info).OrderByDescending(i => i.date).ToList();
            var featured = finished.OrderByDescending(i => i.blueTeamLandCount + i.redTeamLandCount).ToList();
            var res = new message.ResGetReplay();
            Func<structure.BattleReplayInfo, bool> custom = i => i.isCustom || i.battleType == common.BattleType.CUSTOM;
            res.featuredRankReplays.AddRange(featured.Where(i => !custom(i)).Take(req.featuredCount));
            res.featuredCustomReplays.AddRange(featured.Where(custom).Take(req.featuredCount));
            res.latestReplays.AddRange(finished.Take(req.latestCount));
            return res;
        }

        /// <summary>A player's finish request names the battle's stage and the lands each team held.</summary>
        void FinishReplay(message.ReqFinishBattle req)
        {
            Recording recording;
            lock (Relay.Recordings)
                if (req.isAudience || req.roomId == null || !Relay.Recordings.TryGetValue(req.roomId, out recording)) return;
            recording.Info.stageId = req.stageId;
            recording.Info.blueTeamLandCount = req.blueTeamLandCount;
            recording.Info.redTeamLandCount = req.redTeamLandCount;
            recording.Finished = true;
        }
    }
}
