/*
 * Keeps a client-side copy of the signed-in user's server data in static fields and refreshes it
 * over the WebSocket request channel. Most data sets are a CacheData instance paired with a Get
 * method that returns a deferred UniRx observable. On subscription that observable either answers
 * from the cache, or it sends a request, replaces the cache contents, stamps the server time and
 * emits one Unit. The query helpers read these caches synchronously, so the matching Get method
 * has to complete first. Separate static state holds the battle regulation edit lists, the card
 * list filters, guild detail refresh times and joined competition rooms, and Clear resets the user
 * caches.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using Network.WebSocket;

namespace Main.CacheData
{
    /// <summary>
    /// キャッシュ・データを扱うクラス
    /// </summary>
    public class ObservableUserData
    {
        /// <summary>
        /// データのクリア
        /// </summary>
        public static void Clear()
        {
            // Writes the backing field directly, so the AcGameStatus copy that the User setter
            // keeps in step is not touched by this reset.
            ObservableUserData.user = null;
            // Each cache is cleared only when its field is non-null. The cache objects themselves
            // are kept, so the property getters return the same instances after a reset.
            if (ObservableUserData.cardGacha != null) ObservableUserData.cardGacha.Clear();
			if (ObservableUserData.heroGacha != null) ObservableUserData.heroGacha.Clear();
			if (ObservableUserData.hero != null) ObservableUserData.hero.Clear();
			if (ObservableUserData.icon != null) ObservableUserData.icon.Clear();
			if (ObservableUserData.phrase != null) ObservableUserData.phrase.Clear();
			if (ObservableUserData.phraseList != null) ObservableUserData.phraseList.Clear();
			if (ObservableUserData.card != null) ObservableUserData.card.Clear();
			if (ObservableUserData.ticket != null) ObservableUserData.ticket.Clear();
			if (ObservableUserData.deck != null) ObservableUserData.deck.Clear();
			// Highlight is set to null rather than emptied, which makes the next GetHighlight call
			// send a request whatever its useCache argument.
			ObservableUserData.Highlight = null;
			if (ObservableUserData.timeReward != null) ObservableUserData.timeReward.Clear();
			if (ObservableUserData.singleBoard != null) ObservableUserData.singleBoard.Clear();
			if (ObservableUserData._mission != null) ObservableUserData._mission.Clear();
			if (ObservableUserData.follow != null) ObservableUserData.follow.Clear();
			if (ObservableUserData.follower != null) ObservableUserData.follower.Clear();
			if (ObservableUserData.followerId != null) ObservableUserData.followerId.Clear();
			if (ObservableUserData.battleScoreSystem != null) ObservableUserData.battleScoreSystem.Clear();
			if (ObservableUserData.battleScore != null) ObservableUserData.battleScore.Clear();
			if (ObservableUserData.battleScoreTotal != null) ObservableUserData.battleScoreTotal.Clear();
			// heroNewList and deckNewCardIdList are emptied, not set back to null.
			// DeckNewCardIdList therefore keeps its instance and does not reload the saved card
			// ids from AcSave after this reset.
			if (ObservableUserData.heroNewList != null) ObservableUserData.heroNewList.Clear();
			if (ObservableUserData.deckNewCardIdList != null) ObservableUserData.deckNewCardIdList.Clear();
			if (ObservableUserData.userMedalInfos != null) ObservableUserData.userMedalInfos.Clear();
			if (ObservableUserData.heroMedalInfos != null) ObservableUserData.heroMedalInfos.Clear();
			// The filter lists are created at field initialisation and never reassigned in this
			// class, so they are cleared without a null check.
			ObservableUserData.fillterAttrType.Clear();
			ObservableUserData.fillterRare.Clear();
			ObservableUserData.FillterSkillType.Clear();
			ObservableUserData.sortType = Account.DeckEdit.CardList.SortType.NONE;
			// The battle regulation holders, the joined competition list, guild refresh times,
			// LastUpdateInfomation and the limited purchase list are not reset here.
			ObservableUserData.FillterToggleOnIdx.Clear();
		}
		/// <summary>
		/// Copies each instance field, public or non-public, from source to destination by
		/// reflection. The fields are looked up on the type argument, not on T. Reference-typed
		/// fields are assigned as they are, so both objects then point at the same referenced
		/// objects. Private fields declared only in base classes are not returned by GetFields and
		/// are not copied.
		/// </summary>
		public static void copyFields<T>(System.Type type, T source, T destination) 
		{
			System.Reflection.FieldInfo[] fields = type.GetFields(System.Reflection.BindingFlags.Public | 
																System.Reflection.BindingFlags.NonPublic | 
																System.Reflection.BindingFlags.Instance);
			foreach ( System.Reflection.FieldInfo field in fields ){
				field.SetValue(destination, field.GetValue(source));
			}
		}
		/// <summary>
		/// Builds one key function from two. The returned lambda calls key1 and key2 on the same
		/// value and packs both results into a UniRx.Tuple. For example, key1 = v =&gt; v.a and
		/// key2 = v =&gt; v.b give a function returning Tuple(v.a, v.b). Nothing is cached, so both
		/// selectors run on every call of the returned function.
		/// </summary>
		public static System.Func<V,UniRx.Tuple<K1, K2>> KeySelector<V, K, K1, K2>(
			System.Func<V, K1> key1, System.Func<V, K2> key2
		){
			System.Func<V, UniRx.Tuple<K1, K2>> keyFunc = 
				(V v) => new UniRx.Tuple<K1, K2>(key1(v), key2(v));
			return keyFunc;
		}
        /// <summary>
        /// キャッシュ対象データ
        /// </summary>
        static structure.User user = null;

        /// <summary>
        /// ユーザデータ
        /// </summary>
        public static structure.User User
		{ 
			get{ return ObservableUserData.user; }
			// The setter writes both the local field and AcGameStatus.user, so that both refer to
			// the same User object.
			set{ 
				ObservableUserData.user = value;
				Singleton<AcGameStatus>.Instance.user = value;
			}
		}
        
        /// <summary>
        /// キャッシュ対象データ
        /// </summary>
        static CacheData<int, structure.CardGacha> cardGacha = 
            new CacheData<int, structure.CardGacha>(v => v.gachaId);

        public static CacheData<int, structure.CardGacha> CardGacha
        {
            get { return ObservableUserData.cardGacha; }
        }

        /// <summary>
        /// 通常ガチャ情報を取得
        /// </summary>
        /// <returns></returns>
        public static UniRx.IObservable<UniRx.Unit> GetCardGacha(bool useCache = true)
        {
            // Observable.Create runs this body once per subscription, so nothing is sent until
            // Subscribe, and each subscriber makes its own check. A request is sent when the cache
            // has never been filled (LastUpdate is still DateTime.MinValue) or when the caller
            // passes useCache = false. Otherwise the Unit and completion are delivered
            // synchronously inside Subscribe.
            return UniRx.Observable.Create<UniRx.Unit>(obj =>
            {
                if (ObservableUserData.cardGacha.LastUpdate == System.DateTime.MinValue || !useCache)
                {
                    message.ReqGetCardGachaList req = new message.ReqGetCardGachaList();
                    Network.WebSocket.ObservableSocket.Request(req).Subscribe(r =>
                    {
                        // The old entries are dropped before the new list is added, so the cache
                        // holds exactly the server response. The server-time stamp marks the cache
                        // as filled for the next check.
                        ObservableUserData.cardGacha.Clear();
                        ObservableUserData.cardGacha.LastUpdate = Network.WebSocket.ServerDateTime.Now();
                        ObservableUserData.cardGacha.AddAll(r.gacha);
                        // One Unit is emitted and then completion. Subscribers read the refreshed
                        // data through CardGacha, not from the notification.
                        obj.OnNext(UniRx.Unit.Default);
                        obj.OnCompleted();
                   
                    }, e =>
                    {
                        // A failure goes straight to the subscriber and leaves the cache and
                        // LastUpdate as they were. A cache that was never filled is therefore
                        // requested again by the next call, even with useCache = true.
                        obj.OnError(e);

                    });
                }
                else
                {
                    obj.OnNext(UniRx.Unit.Default);
                    obj.OnCompleted();
                }

                // The returned disposable does nothing. Unsubscribing early neither cancels the
                // request nor stops the cache update when the response arrives.
                return UniRx.Disposable.Create(() =>
                {
                });

            });
        }

        /// <summary>
        /// キャッシュ対象データ
        /// </summary>
        static CacheData<int, structure.HeroGacha> heroGacha = 
            new CacheData<int, structure.HeroGacha>(v => v.gachaId);

        public static CacheData<int, structure.HeroGacha> HeroGacha
        {
            get { return ObservableUserData.heroGacha; }
        }

        /// <summary>
        /// 特別ガチャ情報を取得
        /// </summary>
        public static UniRx.IObservable<UniRx.Unit> GetHeroGacha(bool useCache = true)
        {
            return UniRx.Observable.Create<UniRx.Unit>(obj =>
            {
                // Uses the same fetch-or-reuse rule as GetCardGacha, with the hero gacha list
                // request and the heroGacha cache keyed by gachaId.
                if (ObservableUserData.heroGacha.LastUpdate == System.DateTime.MinValue || !useCache)
                {
                    message.ReqGetHeroGachaList req = new message.ReqGetHeroGachaList();
                    Network.WebSocket.ObservableSocket.Request(req).Subscribe(r =>
                    {
                        ObservableUserData.heroGacha.Clear();
                        ObservableUserData.heroGacha.LastUpdate = Network.WebSocket.ServerDateTime.Now();
                        ObservableUserData.heroGacha.AddAll(r.gacha);
                        obj.OnNext(UniRx.Unit.Default);
                        obj.OnCompleted();

                    }, e =>
                    {
                        obj.OnError(e);

                    });
                }
                else
                {
                    obj.OnNext(UniRx.Unit.Default);
                    obj.OnCompleted();
                }

                return UniRx.Disposable.Create(() =>
                {
                });

            });
        }
        
        /// <summary>
        /// キャッシュ対象データ
        /// </summary>
        static CacheData<int, structure.HeroInfo> hero = new CacheData<int, structure.HeroInfo>(v => v.heroId);

        /// <summary>
        /// Hero entries are keyed by heroId. SingleBoard and BattleScoreTotal are also keyed by
        /// heroId.
        /// </summary>
        public static CacheData<int, structure.HeroInfo> Hero
        {
            get { return ObservableUserData.hero; }
        }

        /// <summary>
        /// ヒーロリストを取得
        /// </summary>
        public static UniRx.IObservable<UniRx.Unit> GetHero(bool useCache = true)
        {
            return UniRx.Observable.Create<UniRx.Unit>(obj =>
            {
                // Fetches the hero list under the same rule. The response field hero replaces the
                // whole cache.
                if (ObservableUserData.hero.LastUpdate == System.DateTime.MinValue || !useCache)
                {
                    message.ReqGetHeroList req = new message.ReqGetHeroList();
                    Network.WebSocket.ObservableSocket.Request(req).Subscribe(r =>
                    {
                        ObservableUserData.hero.Clear();
                        ObservableUserData.hero.LastUpdate = Network.WebSocket.ServerDateTime.Now();
                        ObservableUserData.hero.AddAll(r.hero);
                        obj.OnNext(UniRx.Unit.Default);
                        obj.OnCompleted();

                    }, e =>
                    {
                        obj.OnError(e);

                    });
                }
                else
                {
                    obj.OnNext(UniRx.Unit.Default);
                    obj.OnCompleted();
                }

                return UniRx.Disposable.Create(() =>
                {
                });

            });
        }

        /// <summary>
        /// キャッシュ対象データ
        /// </summary>
        static CacheData<int, int> icon = new CacheData<int, int>(v => v);

        /// <summary>
        /// The key selector returns the id itself, so each icon id is its own key.
        /// </summary>
        public static CacheData<int, int> Icon
        {
            get { return ObservableUserData.icon; }
        }

        /// <summary>
        /// アイコンリストを取得
        /// </summary>
        public static UniRx.IObservable<UniRx.Unit> GetIcon(bool useCache = true)
        {
            return UniRx.Observable.Create<UniRx.Unit>(obj =>
            {
                // Uses the same rule as the other Get methods. iconIdList from the response
                // becomes the cache contents.
                if (ObservableUserData.icon.LastUpdate == System.DateTime.MinValue || !useCache)
                {
                    message.ReqGetIcon req = new message.ReqGetIcon();
                    Network.WebSocket.ObservableSocket.Request(req).Subscribe(r =>
                    {
                        ObservableUserData.icon.Clear();
                        ObservableUserData.icon.LastUpdate = Network.WebSocket.ServerDateTime.Now();
                        ObservableUserData.icon.AddAll(r.iconIdList);
                        obj.OnNext(UniRx.Unit.Default);
                        obj.OnCompleted();

                    }, e =>
                    {
                        obj.OnError(e);

                    });
                }
                else
                {
                    obj.OnNext(UniRx.Unit.Default);
                    obj.OnCompleted();
                }

                return UniRx.Disposable.Create(() =>
                {
                });

            });
        }

        /// <summary>
        /// キャッシュ対象データ
        /// </summary>
        static CacheData<int, int> phrase = new CacheData<int, int>(v => v);
		
		/// <summary>
        /// ※不使用
        /// ※今後もこのまま使用しない場合は消しても良い
        /// </summary>
		public static CacheData<int, int> Phrase
        {
            get { return ObservableUserData.phrase; }
        }

        /// <summary>
        /// 定型文リストを取得
        /// </summary>
        public static UniRx.IObservable<UniRx.Unit> GetPhrase(bool useCache = true)
        {
            return UniRx.Observable.Create<UniRx.Unit>(obj =>
            {
                // phrase and phraseList are filled by different requests. Both read phraseIdList
                // from their responses and key each id by itself.
                if (ObservableUserData.phrase.LastUpdate == System.DateTime.MinValue || !useCache)
                {
                    message.ReqGetPhrase req = new message.ReqGetPhrase();
                    Network.WebSocket.ObservableSocket.Request(req).Subscribe(r =>
                    {
                        ObservableUserData.phrase.Clear();
                        ObservableUserData.phrase.LastUpdate = Network.WebSocket.ServerDateTime.Now();
                        ObservableUserData.phrase.AddAll(r.phraseIdList);
                        obj.OnNext(UniRx.Unit.Default);
                        obj.OnCompleted();

                    }, e =>
                    {
                        obj.OnError(e);

                    });
                }
                else
                {
                    obj.OnNext(UniRx.Unit.Default);
                    obj.OnCompleted();
                }

                return UniRx.Disposable.Create(() =>
                {
                });

            });
        }

        /// <summary>
        /// キャッシュ対象データ
        /// </summary>
        static CacheData<int, int> phraseList = new CacheData<int, int>(v => v);
		
		/// <summary>
        /// ※不使用
        /// ※今後もこのまま使用しない場合は消しても良い
        /// </summary>
		public static CacheData<int, int> PhraseList
        {
            get { return ObservableUserData.phraseList; }
        }
		
		/// <summary>
        /// 定型文リスト情報を取得
        /// </summary>
        public static UniRx.IObservable<UniRx.Unit> GetPhraseList(bool useCache = true)
        {
            return UniRx.Observable.Create<UniRx.Unit>(obj =>
            {
                if (ObservableUserData.phraseList.LastUpdate == System.DateTime.MinValue || !useCache)
                {
                    message.ReqGetPhraseList req = new message.ReqGetPhraseList();
                    Network.WebSocket.ObservableSocket.Request(req).Subscribe(r =>
                    {
                        ObservableUserData.phraseList.Clear();
                        ObservableUserData.phraseList.LastUpdate = Network.WebSocket.ServerDateTime.Now();
                        ObservableUserData.phraseList.AddAll(r.phraseIdList);
                        obj.OnNext(UniRx.Unit.Default);
                        obj.OnCompleted();

                    }, e =>
                    {
                        obj.OnError(e);

                    });
                }
                else
                {
                    obj.OnNext(UniRx.Unit.Default);
                    obj.OnCompleted();
                }

                return UniRx.Disposable.Create(() =>
                {
                });

            });
        }

        /// <summary>
        /// キャッシュ対象データ
        /// </summary>
        static CacheData<int, structure.CardInfo> card = new CacheData<int, structure.CardInfo>(v => v.cardId);

        /// <summary>
        /// Card entries are keyed by cardId. BattleDeck resolves deck slots through this key.
        /// </summary>
        public static CacheData<int, structure.CardInfo> Card
        {
            get { return ObservableUserData.card; }
        }

        /// <summary>
        /// カードリストを取得
        /// </summary>
        public static UniRx.IObservable<UniRx.Unit> GetCard(bool useCache = true)
        {
            return UniRx.Observable.Create<UniRx.Unit>(obj =>
            {
                // Uses the same fetch-or-reuse rule. The card cache must be filled before
                // BattleDeck can resolve any slot.
                if (ObservableUserData.card.LastUpdate == System.DateTime.MinValue ||
					!useCache)
                {
                    message.ReqGetCardList req = new message.ReqGetCardList();
                    Network.WebSocket.ObservableSocket.Request(req).Subscribe(r =>
                    {
                        ObservableUserData.card.Clear();
                        ObservableUserData.card.LastUpdate = Network.WebSocket.ServerDateTime.Now();
                        ObservableUserData.card.AddAll(r.card);
                        obj.OnNext(UniRx.Unit.Default);
                        obj.OnCompleted();

                    }, e =>
                    {
                        obj.OnError(e);

                    });
                }
                else
                {
                    obj.OnNext(UniRx.Unit.Default);
                    obj.OnCompleted();
                }

                return UniRx.Disposable.Create(() =>
                {
                });

            });
        }

        /// <summary>
        /// キャッシュ対象データ
        /// </summary>
        static CacheData<int, structure.TicketInfo> ticket = new CacheData<int, structure.TicketInfo>(v => v.id);

        public static CacheData<int, structure.TicketInfo> Ticket
        {
            get { return ObservableUserData.ticket; }
        }

        /// <summary>
        /// チケットリストを取得
        /// </summary>
        public static UniRx.IObservable<UniRx.Unit> GetTicket(bool useCache = true)
        {
            return UniRx.Observable.Create<UniRx.Unit>(obj =>
            {
                // Uses the same rule. ticketList from the response replaces the cache, including
                // any counts that AddTicket merged locally.
                if (ObservableUserData.ticket.LastUpdate == System.DateTime.MinValue || !useCache)
                {
                    message.ReqGetTicket req = new message.ReqGetTicket();
                    Network.WebSocket.ObservableSocket.Request(req).Subscribe(r =>
                    {
                        ObservableUserData.ticket.Clear();
                        ObservableUserData.ticket.LastUpdate = Network.WebSocket.ServerDateTime.Now();
                        ObservableUserData.ticket.AddAll(r.ticketList);
                        obj.OnNext(UniRx.Unit.Default);
                        obj.OnCompleted();

                    }, e =>
                    {
                        obj.OnError(e);

                    });
                }
                else
                {
                    obj.OnNext(UniRx.Unit.Default);
                    obj.OnCompleted();
                }

                return UniRx.Disposable.Create(() =>
                {
                });

            });
        }

        /// <summary>
        /// チケットを追加する
        /// </summary>
        /// <param name="add"></param>
        public static void AddTicket(structure.TicketInfo add)
        {
            // Merges a ticket into the cache without a server call. An unknown id is inserted as
            // given, and a known id has its count increased. For example, a cached count of 3 and
            // add.count of 2 leave 5. AddUserMedal, by contrast, overwrites the count.
            structure.TicketInfo get = ObservableUserData.Ticket.Get(add.id);
            if (get == null)
            {
                ObservableUserData.Ticket.Put(add);
            }
            else
            {
				// The cached TicketInfo object is changed in place. Any holder of that same object
				// sees the new count.
				get.count += add.count;
			}
        }

        /// <summary>
        /// ユーザ・デッキリスト
        /// </summary>
        static CacheData<int, structure.DeckInfo> deck = new CacheData<int, structure.DeckInfo>(v => v.index);

        /// <summary>
        /// Decks are keyed by their index field. CurrentDeck and BattleDeck look them up with deck
        /// numbers taken from the user data.
        /// </summary>
        public static CacheData<int, structure.DeckInfo> Deck
        {
            get { return ObservableUserData.deck; }
        }

        /// <summary>
        /// デッキリストを取得
        /// </summary>
        public static UniRx.IObservable<UniRx.Unit> GetDeck(bool useCache = true)
        {
            return UniRx.Observable.Create<UniRx.Unit>(obj =>
            {
                // Uses the same fetch-or-reuse rule, keyed on the deck cache's LastUpdate.
                if (ObservableUserData.deck.LastUpdate == System.DateTime.MinValue || !useCache)
                {
                    message.ReqGetDeckList req = new message.ReqGetDeckList();
                    Network.WebSocket.ObservableSocket.Request(req).Subscribe(r =>
                    {
                        ObservableUserData.deck.Clear();
                        ObservableUserData.deck.LastUpdate = Network.WebSocket.ServerDateTime.Now();
						ObservableUserData.deck.AddAll(r.deck);
                        obj.OnNext(UniRx.Unit.Default);
                        obj.OnCompleted();

                    }, e =>
                    {
                        obj.OnError(e);

                    });
                }
                else
                {
                    obj.OnNext(UniRx.Unit.Default);
                    obj.OnCompleted();
                }

                return UniRx.Disposable.Create(() =>
                {
                });

            });
        }

        /// <summary>
        /// デッキリストを更新
        /// </summary>
        public static UniRx.IObservable<UniRx.Unit> SetDeck()
        {
            return UniRx.Observable.Create<UniRx.Unit>(obj =>
            {
                // The request carries the whole cached deck list, and it is built only when the
                // cache holds at least one deck.
                if (ObservableUserData.deck.List().Count > 0)
                {
                    message.ReqSetDeckList req = new message.ReqSetDeckList();
                    req.deck.AddRange(ObservableUserData.deck.List());
                    // The main and friend deck numbers come from the cached User, which must
                    // already be set.
                    req.mainDeckNo = ObservableUserData.User.mainDeckNo;
                    req.friendDeckNo = ObservableUserData.User.friendDeckNo;
                    Network.WebSocket.ObservableSocket.Request(req).Subscribe(r =>
                    {
                        // The deck list returned by the server, not the list that was sent,
                        // becomes the cache contents, and LastUpdate is stamped again.
                        ObservableUserData.deck.Clear();
                        ObservableUserData.deck.LastUpdate = Network.WebSocket.ServerDateTime.Now();
						ObservableUserData.deck.AddAll(r.deck);
						obj.OnNext(UniRx.Unit.Default);
                        obj.OnCompleted();

                    }, e =>
                    {
                        obj.OnError(e);

                    });
                }

                return UniRx.Disposable.Create(() =>
                {
                });

            });
        }

        /// <summary>
        /// 装備デッキを取得
        /// </summary>
        public static structure.DeckInfo CurrentDeck()
        {
            // Looks up the deck whose index equals friendDeckNo, not mainDeckNo. When no deck has
            // that index, the first deck in the cached list is used instead.
            structure.DeckInfo curr = ObservableUserData.Deck.Get(ObservableUserData.User.friendDeckNo);
            if (curr == null)
            {
                curr = ObservableUserData.Deck.List()[0];
			}
				
            // A slot holding 0 is given a fixed card id before the deck is returned, so callers
            // get no zero in card1 to card4. For example, card2 = 0 comes back as 50, and card4 =
            // 0 as 150.
            if (curr.card1 == 0) curr.card1 = 10;
            if (curr.card2 == 0) curr.card2 = 50;
            if (curr.card3 == 0) curr.card3 = 30;
            if (curr.card4 == 0) curr.card4 = 150;

            return curr;
        }

        /// <summary>
        /// 出陣編成を取得
        /// </summary>
        public static structure.BattleDeckInfo BattleDeck(int deckNo)
        {
            // Resolves each of the four card ids of deck deckNo through the Card cache, so both
            // Deck and Card must have been fetched. Unlike CurrentDeck, there is no fallback deck
            // and no defaulting of zero slots.
            structure.DeckInfo curr = ObservableUserData.Deck.Get(deckNo);
            structure.BattleDeckInfo battleDeck = new structure.BattleDeckInfo();
            // Each slot takes whatever Card.Get returns for that id. An id missing from the card
            // cache yields the miss value that the other lookups in this class compare against
            // null.
            battleDeck.card1 = ObservableUserData.Card.Get(curr.card1);
            battleDeck.card2 = ObservableUserData.Card.Get(curr.card2);
            battleDeck.card3 = ObservableUserData.Card.Get(curr.card3);
            battleDeck.card4 = ObservableUserData.Card.Get(curr.card4);
            return battleDeck;
        }

        /// <summary>
        /// キャッシュ対象データ
        /// </summary>
		public static message.ResGetHighlight Highlight { get; set; }
        /// <summary>
        /// Holds the lastUpdate value from the latest highlight response that had an infomation
        /// block. It is sent back as lastUpdateDate on the next highlight request, and it starts at
        /// 0.
        /// </summary>
        public static int LastUpdateInfomation { get; set; }

        /// <summary>
        /// HomeのHL情報を取得
        /// </summary>
        public static UniRx.IObservable<UniRx.Unit> GetHighlight(bool useCache = true)
        {
            return UniRx.Observable.Create<UniRx.Unit>(obj =>
            {
                // For this data only a null Highlight counts as not cached, because it has no
                // LastUpdate stamp.
                if (ObservableUserData.Highlight == null || !useCache)
                {
                    message.ReqGetHighlight req = new message.ReqGetHighlight();
					req.lastUpdateDate = ObservableUserData.LastUpdateInfomation;
					// The request always asks to ignore follow missions. It also passes the
					// suspended-battle flag and battle type read from local save.
					req.ignoreFollowMission = true;
					var isSuspendBattleAndLostBattle = AcSave.LoadSuspendBattleAndLost();
					var suspendBattleType = AcSave.LoadSuspendBattleType();
					req.isSuspendBattleAndLost = isSuspendBattleAndLostBattle;
					req.suspendBattleType = suspendBattleType;
                    Network.WebSocket.ObservableSocket.Request(req).Subscribe(r =>
                    {
                        ObservableUserData.Highlight = r;
						// LastUpdateInfomation advances only when the response carries an
						// infomation block. A response without one keeps the previous marker.
						if(r.infomation != null) ObservableUserData.LastUpdateInfomation = r.infomation.lastUpdate;
						// サーバーへの即時反映を保証するために成功時にフラグを落とす
						if(isSuspendBattleAndLostBattle)
						{
							// The saved flag is cleared only after a successful response. On error
							// it stays set and is sent again with the next request.
							AcSave.SaveSuspendBattleAndLost(false);
						}
                        obj.OnNext(UniRx.Unit.Default);
                        obj.OnCompleted();

                    }, e =>
                    {
                        obj.OnError(e);

                    });
                }
                else
                {
					// 1回目がなければ、2回目もなし
					ObservableUserData.Highlight.infomation = null;
					// The cached path nulls infomation on the shared response before emitting. As
					// a result, only the call that fetched the data delivers an information block,
					// and every cached delivery after it carries none.
					obj.OnNext(UniRx.Unit.Default);
                    obj.OnCompleted();
                }

                return UniRx.Disposable.Create(() =>
                {
                });

            });
        }

        /// <summary>
        /// キャッシュ対象データ
        /// </summary>
        static CacheData<int, structure.TimeReward> timeReward = 
            new CacheData<int, structure.TimeReward>(v => v.index);

        public static CacheData<int, structure.TimeReward> TimeReward
        {
            get { return ObservableUserData.timeReward; }
        }

        /// <summary>
        /// 時間報酬情報を取得
        /// </summary>
        public static UniRx.IObservable<UniRx.Unit> GetTimeReward(bool useCache = true)
        {
            return UniRx.Observable.Create<UniRx.Unit>(obj =>
            {
                // Uses the same fetch-or-reuse rule. Rewards are keyed by index, and List() order
                // supplies the positions used by EmptyTimeRewardSlot.
                if (ObservableUserData.timeReward.LastUpdate == System.DateTime.MinValue || !useCache)
                {
                    message.ReqGetTimeReward req = new message.ReqGetTimeReward();
                    Network.WebSocket.ObservableSocket.Request(req).Subscribe(r =>
                    {
                        ObservableUserData.timeReward.Clear();
                        ObservableUserData.timeReward.LastUpdate = Network.WebSocket.ServerDateTime.Now();
                        ObservableUserData.timeReward.AddAll(r.timeReward);
                        obj.OnNext(UniRx.Unit.Default);
                        obj.OnCompleted();

                    }, e =>
                    {
                        obj.OnError(e);

                    });
                }
                else
                {
                    obj.OnNext(UniRx.Unit.Default);
                    obj.OnCompleted();
                }

                return UniRx.Disposable.Create(() =>
                {
                });

            });
        }

        /// <summary>
        /// 時間報酬の空きスロットを返す
        /// </summary>
        public static int EmptyTimeRewardSlot()
        {
            // 初期のスロット数
            int slotNumDef = (int)AcMasterDataAll.GetById("ACCOUNT_INIT_PARAM01").param1;
            // Prime status decides whether occupied slots beyond the initial count are charged
            // against the total.
            bool isPrime = UserEx.IsPrime(ObservableUserData.User);
            
            // timeRewardSlot is the user's total slot count from account master data. The result
            // is that total minus the slots counted as in use.
            int timeRewardSlot = 
	            Singleton<AcMasterDataAccount>.Instance.TimeRewardSlot(ObservableUserData.User);
            int usingCnt = 0;
            // A reward is in use when it is waiting to be received or already received. Positions
            // below slotNumDef always count, and positions at or above it count only for prime
            // users. Example with slotNumDef 3 and in-use rewards at positions 0, 2 and 4: a
            // non-prime user gets usingCnt 2, so a total of 3 leaves 1. A prime user gets usingCnt
            // 3, so a total of 5 leaves 2.
            ObservableUserData.TimeReward.List().ForEachIdx((tr, i) => {
                if (tr.state == structure.TimeReward.State.WAIT_RECEIVE || tr.state == structure.TimeReward.State.RECEIVED)
                {
                    if (i >= slotNumDef)
                    {
                        // プライムの場合は、加算する。
                        if (isPrime)
                        {
                            usingCnt ++;
                        }
                    }
                    else
                    {
                        usingCnt ++;
                    }
                }
            });
            return timeRewardSlot - usingCnt;
        }

        /// <summary>
        /// キャッシュ対象データ
        /// </summary>
        static CacheData<int, structure.SingleBoard> singleBoard = 
            new CacheData<int, structure.SingleBoard>(v => v.heroId);

        public static CacheData<int, structure.SingleBoard> SingleBoard
        {
            get { return ObservableUserData.singleBoard; }
        }

        /// <summary>
        /// シングルボード情報を取得
        /// </summary>
        public static UniRx.IObservable<UniRx.Unit> GetSingleBoard(bool useCache = true)
        {
            return UniRx.Observable.Create<UniRx.Unit>(obj =>
            {
                // Uses the same fetch-or-reuse rule. The board query helpers below depend on this
                // cache.
                if (ObservableUserData.singleBoard.LastUpdate == System.DateTime.MinValue || !useCache)
                {
                    message.ReqGetSingleBoardList req = new message.ReqGetSingleBoardList();
                    Network.WebSocket.ObservableSocket.Request(req).Subscribe(r =>
                    {
                        ObservableUserData.singleBoard.Clear();
                        ObservableUserData.singleBoard.LastUpdate = Network.WebSocket.ServerDateTime.Now();
                        ObservableUserData.singleBoard.AddAll(r.singleBoard);
                        obj.OnNext(UniRx.Unit.Default);
                        obj.OnCompleted();

                    }, e =>
                    {
                        obj.OnError(e);

                    });
                }
                else
                {
                    obj.OnNext(UniRx.Unit.Default);
                    obj.OnCompleted();
                }

                return UniRx.Disposable.Create(() =>
                {
                });

            });
        }

        /// <summary>
        /// シングル バトルのステータスを返す
        /// </summary>
        public static structure.SingleChallenge.State SingleBattleState(int aHeroId, int aChallengeNo)
        {
            // A hero with no board reports LOCK. So does a board with no challenge of the
            // requested number. Otherwise the state of the first challenge with that number is
            // returned.
            structure.SingleBoard singleBoard = ObservableUserData.SingleBoard.Get(aHeroId);
            if (singleBoard == null) return structure.SingleChallenge.State.LOCK;
            foreach (structure.SingleChallenge challenge in singleBoard.challengeList)
            {
                if (challenge.challengeNo == aChallengeNo)
                {
                    return challenge.state;
                }
            }
            return structure.SingleChallenge.State.LOCK;
        }

        /// <summary>
        /// シングルバトルクリア済みかどうか
        /// </summary>
        public static bool IsClearSingleBattle(int aHeroId, int aChallengeNo)
        {
            structure.SingleBoard singleBoard = ObservableUserData.SingleBoard.Get(aHeroId);
            if (singleBoard == null) return false;
            foreach (structure.SingleChallenge challenge in singleBoard.challengeList)
            {
                if (challenge.challengeNo == aChallengeNo)
                {
                    // Relies on the numeric order of SingleChallenge.State: CLEAR and any state
                    // with a greater value count as cleared.
                    return challenge.state >= structure.SingleChallenge.State.CLEAR;
                }
            }
            return false;
        }
        
        /// <summary>
        /// バトルをクリアーしたことを記録
        /// サーバーから最新を取り直さない前提
        /// </summary>
		public static void SetClearedSingleBattle(int aHeroId, int aChallengeNo)
		{
			// Updates only the local cache and sends no request. A hero without a board gets a new
			// one, which the Put below stores.
			structure.SingleBoard singleBoard = ObservableUserData.SingleBoard.Get(aHeroId);
			if (singleBoard == null){
				singleBoard = new structure.SingleBoard();
				singleBoard.heroId = aHeroId;
			}
			structure.SingleChallenge target = null;
			for(int i = 0; i < singleBoard.challengeList.Count; i++)
			{
				// An existing entry is set to CLEAR whatever its previous state, COMPLETE
				// included.
				if (singleBoard.challengeList[i].challengeNo == aChallengeNo){
					target = singleBoard.challengeList[i];
					target.state = structure.SingleChallenge.State.CLEAR;
					break;
				}
			}
			// When no entry has that number, a new CLEAR challenge is appended.
			if (target == null){
				target = new structure.SingleChallenge();
				target.challengeNo = aChallengeNo;
				target.state = structure.SingleChallenge.State.CLEAR;
				singleBoard.challengeList.Add(target);
			}
            // Put is what makes a newly created board reachable through SingleBoard.Get. Without
            // it, the new board would be held nowhere.
            ObservableUserData.SingleBoard.Put(singleBoard);
		}

        /// <summary>
        /// シングルバトル完全制覇したかどうか
        /// </summary>
        public static bool IsCompleteAllSingleChalleng(int aHeroId)
        {
            structure.SingleBoard singleBoard = ObservableUserData.SingleBoard.Get(aHeroId);
            if (singleBoard == null) return false;
            // Counts challenges at exactly COMPLETE, and the count must equal
            // HERO_CHALLENGE_COUNT. For example, with a count of 5, four COMPLETE and one CLEAR
            // give false.
            var completeCnt = singleBoard.challengeList.Where(c => c.state == structure.SingleChallenge.State.COMPLETE).Count();
			return completeCnt == AcMasterDataUtility.HERO_CHALLENGE_COUNT;
		}

        /// <summary>
        /// シングルチャレンジクリアしたかどうか
        /// </summary>
        public static bool IsClearAllSingleChalleng(int aHeroId)
        {
            structure.SingleBoard singleBoard = ObservableUserData.SingleBoard.Get(aHeroId);
            if (singleBoard == null) return false;
            // CLEAR and COMPLETE both count here, so the same four COMPLETE and one CLEAR give
            // true against a count of 5.
            var completeCnt = singleBoard.challengeList.Where(c => c.state == structure.SingleChallenge.State.CLEAR || c.state == structure.SingleChallenge.State.COMPLETE).Count();
            return completeCnt == AcMasterDataUtility.HERO_CHALLENGE_COUNT;
        }

        /// <summary>
        /// キャッシュ対象データ
        /// </summary>
        static CacheData<long, structure.Mission> _mission = new CacheData<long, structure.Mission>(v => v.missionSeq);

        /// <summary>
        /// Missions are keyed by the long missionSeq, not by an int id.
        /// </summary>
        public static CacheData<long, structure.Mission> Mission
        {
            get { return ObservableUserData._mission; }
        }

        /// <summary>
        /// ミッション情報を取得
        /// </summary>
        public static UniRx.IObservable<UniRx.Unit> GetMission(bool isUpdateReadFlg = true, bool useCache = true)
        {
            return UniRx.Observable.Create<UniRx.Unit>(obj =>
            {
                if (ObservableUserData._mission.LastUpdate == System.DateTime.MinValue || !useCache)
                {
                    message.ReqGetMissionList req = new message.ReqGetMissionList();
                    // updateReadFlg is forwarded in the request only. It plays no part in the
                    // cache check, so a cached answer ignores it.
                    req.updateReadFlg = isUpdateReadFlg;
                    Network.WebSocket.ObservableSocket.Request(req).Subscribe(r =>
                    {
                        ObservableUserData._mission.Clear();
                        ObservableUserData._mission.LastUpdate = Network.WebSocket.ServerDateTime.Now();
                        ObservableUserData._mission.AddAll(r.mission);
                        obj.OnNext(UniRx.Unit.Default);
                        obj.OnCompleted();

                    }, e =>
                    {
                        obj.OnError(e);

                    });
                }
                else
                {
                    obj.OnNext(UniRx.Unit.Default);
                    obj.OnCompleted();
                }

                return UniRx.Disposable.Create(() =>
                {
                });

            });
        }

        /// <summary>
        /// キャッシュ対象データ
        /// </summary>
        static CacheData<int, structure.UserFollowProfile> follow = new CacheData<int, structure.UserFollowProfile>(v => v.profile.userId);

        public static CacheData<int, structure.UserFollowProfile> Follow
        {
            get { return ObservableUserData.follow; }
        }

        /// <summary>
        /// フォローリストを取得
        /// </summary>
        public static UniRx.IObservable<UniRx.Unit> GetFollow(bool useCache = true)
        {
            return UniRx.Observable.Create<UniRx.Unit>(obj =>
            {
                if (ObservableUserData.Follow.LastUpdate == System.DateTime.MinValue || !useCache)
                {
                    message.ReqGetFollowList req = new message.ReqGetFollowList();
                    Network.WebSocket.ObservableSocket.Request(req).Subscribe(r =>
                    {
                        var followList = r.userFollowProfile;
                        ObservableUserData.Follow.Clear();
                        ObservableUserData.Follow.LastUpdate = Network.WebSocket.ServerDateTime.Now();
                        ObservableUserData.Follow.AddAll(followList);

                        // フォロワー側に同じユーザがいればプロフィールを合わせる
                        var followerCache = ObservableUserData.Follower;
                        // After the follow cache is replaced, lastLogin, followNum and followerNum
                        // of each followed user are copied onto the matching Follower entry. Both
                        // caches then show the same values for a user who is in both lists, and
                        // other fields of the follower entry are left as they were.
                        for (int i = 0; i < followList.Count; i++)
                        {
                            structure.Profile latest = followList[i].profile;
                            structure.Profile cached = followerCache.Get(latest.userId);
                            if (cached != null)
                            {
                                cached.lastLogin = latest.lastLogin;
                                cached.followNum = latest.followNum;
                                cached.followerNum = latest.followerNum;
                            }
                        }
                        obj.OnNext(UniRx.Unit.Default);
                        obj.OnCompleted();

                    }, e =>
                    {
                        obj.OnError(e);

                    });
                }
                else
                {
                    obj.OnNext(UniRx.Unit.Default);
                    obj.OnCompleted();
                }

                return UniRx.Disposable.Create(() =>
                {
                });

            });
        }

        /// <summary>
        /// 指定秒数以内に取得済みならキャッシュを使ってフォローリストを取得
        /// </summary>
        public static UniRx.IObservable<UniRx.Unit> GetFollow(double sec)
        {
            // Compares the age of the follow cache in seconds with sec. A never-filled cache has
            // LastUpdate at DateTime.MinValue, which makes the age huge and forces a request. For
            // example, with sec 60, a fetch 30 seconds ago reuses the cache and a fetch 90 seconds
            // ago requests again.
            System.TimeSpan elapsed = Network.WebSocket.ServerDateTime.Now() - ObservableUserData.Follow.LastUpdate;
            bool useCache = elapsed.TotalSeconds < sec;
            return GetFollow(useCache);
        }

        /// <summary>
        /// フォローしているかどうか
        /// </summary>
        public static bool IsFollow(int userId)
        {
            // Scans the follow list by profile userId rather than using a keyed Get. It returns
            // false until GetFollow has filled the cache.
            return ObservableUserData.follow.List().Any(f => f.profile.userId == userId);
        }

        /// <summary>
        /// お気に入りとしてフォローしているかどうか
        /// </summary>
        public static bool IsFollowFavorite(int userId)
        {
            // Matches only when the user is followed and that entry's favoriteFlg is set.
            return ObservableUserData.follow.List().Any(f => f.profile.userId == userId && f.favoriteFlg);
        }

        /// <summary>
        /// フォローしているユーザIDの一覧
        /// </summary>
        public static System.Collections.Generic.List<int> FollowIds()
        {
            // ToList builds a new list on each call, so changes to the result do not reach the
            // cache.
            return ObservableUserData.follow.List().Select(f => f.profile.userId).ToList();
        }
        
        static System.Collections.Generic.List<int[]> heroNewList = null;
        public static System.Collections.Generic.List<int[]> HeroNewList
        {
            get {
                // The list is created on first access. Clear later empties it but keeps the same
                // instance.
                if(heroNewList == null) heroNewList = new System.Collections.Generic.List<int[]>();
                return heroNewList;
            }
        }
		
        /// <summary>
        /// 現在のデッキに含まれているカードのID一覧
        /// 初回起動時にローカルから読み込む
        /// </summary>
        static System.Collections.Generic.List<int> deckNewCardIdList = null;
        public static System.Collections.Generic.List<int> DeckNewCardIdList
        {
            get {
                // On first access the list is seeded with the card ids saved locally through
                // AcSave. Later accesses return the same list, including after Clear.
                if(deckNewCardIdList == null){
                    deckNewCardIdList = new System.Collections.Generic.List<int>();
                    deckNewCardIdList.AddRange(AcSave.LoadHomeNewCardId());
                }
                return deckNewCardIdList;
            }
        }

        /// <summary>
        /// キャッシュ対象データ
        /// </summary>
        static CacheData<int, structure.Profile> follower = new CacheData<int, structure.Profile>(v => v.userId);

        /// <summary>
        /// Follower profiles are keyed by userId. GetFollow uses this key to sync profile counters.
        /// </summary>
        public static CacheData<int, structure.Profile> Follower
        {
            get { return ObservableUserData.follower; }
        }

        /// <summary>
        /// フォロワーリストを取得
        /// </summary>
        public static UniRx.IObservable<UniRx.Unit> GetFollower(bool useCache = true)
        {
            return UniRx.Observable.Create<UniRx.Unit>(obj =>
            {
                if (ObservableUserData.Follower.LastUpdate == System.DateTime.MinValue || !useCache)
                {
                    message.ReqGetFollowerList req = new message.ReqGetFollowerList();
                    Network.WebSocket.ObservableSocket.Request(req).Subscribe(r =>
                    {
                        var profiles = r.profile;
                        ObservableUserData.Follower.Clear();
                        ObservableUserData.Follower.LastUpdate = Network.WebSocket.ServerDateTime.Now();
                        ObservableUserData.Follower.AddAll(profiles);

                        // FollowerId has no request of its own. It is rebuilt here from the user
                        // ids in the same response.
                        ObservableUserData.FollowerId.Clear();
                        ObservableUserData.FollowerId.LastUpdate = Network.WebSocket.ServerDateTime.Now();
                        ObservableUserData.FollowerId.AddAll(profiles.Select(p => p.userId).ToList());

                        // フォロー側に同じユーザがいればプロフィールを合わせる
                        var followCache = ObservableUserData.Follow;
                        // Mirrors the sync in GetFollow: the three counters of each follower are
                        // copied onto the nested profile of the matching followed user.
                        for (int i = 0; i < profiles.Count; i++)
                        {
                            structure.Profile latest = profiles[i];
                            structure.UserFollowProfile cached = followCache.Get(latest.userId);
                            if (cached != null)
                            {
                                cached.profile.lastLogin = latest.lastLogin;
                                cached.profile.followNum = latest.followNum;
                                cached.profile.followerNum = latest.followerNum;
                            }
                        }
                        obj.OnNext(UniRx.Unit.Default);
                        obj.OnCompleted();

                    }, e =>
                    {
                        obj.OnError(e);

                    });
                }
                else
                {
                    obj.OnNext(UniRx.Unit.Default);
                    obj.OnCompleted();
                }

                return UniRx.Disposable.Create(() =>
                {
                });

            });
        }

        /// <summary>
        /// 指定秒数以内に取得済みならキャッシュを使ってフォロワーリストを取得
        /// </summary>
        public static UniRx.IObservable<UniRx.Unit> GetFollower(double sec)
        {
            // Uses the same age check as GetFollow(double), against the Follower cache's
            // LastUpdate.
            System.TimeSpan elapsed = Network.WebSocket.ServerDateTime.Now() - ObservableUserData.Follower.LastUpdate;
            bool useCache = elapsed.TotalSeconds < sec;
            return GetFollower(useCache);
        }

        /// <summary>
        /// フォローされているかどうか
        /// </summary>
        public static bool IsFollower(int userId)
        {
            // Scans the follower list, and returns false until GetFollower has run.
            return ObservableUserData.follower.List().Any(f => f.userId == userId);
        }

        /// <summary>
        /// キャッシュ対象データ
        /// </summary>
        static CacheData<int, int> followerId = new CacheData<int, int>(v => v);

        public static CacheData<int, int> FollowerId
        {
            get { return ObservableUserData.followerId; }
        }

        /// <summary>
        /// フォロワーID一覧を取得（フォロワーリスト取得時に更新される）
        /// </summary>
        public static UniRx.IObservable<UniRx.Unit> GetFollowerId(bool useCache = true)
        {
            return UniRx.Observable.Create<UniRx.Unit>(obj =>
            {
                // Emits one Unit and completes at once, whatever useCache is. The ids are only as
                // fresh as the last GetFollower response.
                obj.OnNext(UniRx.Unit.Default);
                obj.OnCompleted();

                return UniRx.Disposable.Create(() =>
                {
                });
            });
        }

        /// <summary>
        /// キャッシュ対象データ
        /// </summary>
        static CacheData<int, structure.BattleScoreSystem> battleScoreSystem = 
            new CacheData<int, structure.BattleScoreSystem>(null);

        public static CacheData<int, structure.BattleScoreSystem> BattleScoreSystem
        {
            get { return ObservableUserData.battleScoreSystem; }
        }

        /// <summary>
        /// キャッシュ対象データ
        /// </summary>
        static CacheData<int, common.BattleScore> battleScore = 
            new CacheData<int, common.BattleScore>(null);

        public static CacheData<int, common.BattleScore> BattleScore
        {
            get { return ObservableUserData.battleScore; }
        }

        /// <summary>
        /// バトル・スコア情報を取得
        /// </summary>
        public static UniRx.IObservable<UniRx.Unit> GetBattleScore(bool useCache = true)
        {

            return UniRx.Observable.Create<UniRx.Unit>(
			obj =>
			{
				if( 
					ObservableUserData.battleScore.LastUpdate == System.DateTime.MinValue || 
					false == useCache
				){
					message.ReqGetBattleScore req = new message.ReqGetBattleScore();

					// The request window ends at the current server time and starts 56 days before
					// it, with both ends converted by ToUnixTime.
					System.DateTime now = Network.WebSocket.ServerDateTime.Now();

					req.requestByTimeEndSeconds = now.ToUnixTime();
					req.requestByTimeStartSeconds = now.AddDays(-56).ToUnixTime();

					Network.WebSocket.ObservableSocket.Request(req)
					.Subscribe(
						(r) => {
							// One response refills two caches: battleScores goes into BattleScore
							// and systemScores into BattleScoreSystem, each with its own stamp.
							// Only BattleScore's LastUpdate decides whether the next call uses the
							// cache.
							ObservableUserData.battleScore.Clear();
							ObservableUserData.battleScore.LastUpdate = Network.WebSocket.ServerDateTime.Now();
							ObservableUserData.battleScore.AddAll(r.battleScores);

							ObservableUserData.battleScoreSystem.Clear();
							ObservableUserData.battleScoreSystem.LastUpdate = Network.WebSocket.ServerDateTime.Now();
							ObservableUserData.battleScoreSystem.AddAll(r.systemScores);

							obj.OnNext(UniRx.Unit.Default);
							obj.OnCompleted();
						},
						(e) => {
							obj.OnError(e);
						}
					);
				}
				else
				{
					obj.OnNext(UniRx.Unit.Default);
					obj.OnCompleted();
				}

				return UniRx.Disposable.Create(
					() => 
					{
					}
				);
			}
			);
        }

        /// <summary>
        /// キャッシュ対象データ
        /// </summary>
        static CacheData<int, structure.BattleScoreTotal> battleScoreTotal = new CacheData<int, structure.BattleScoreTotal>(v => v.heroId);

        /// <summary>
        /// Per-hero score totals are keyed by heroId.
        /// </summary>
        public static CacheData<int, structure.BattleScoreTotal> BattleScoreTotal
        {
            get { return ObservableUserData.battleScoreTotal; }
        }

        /// <summary>
        /// バトル・スコア情報(合算)を取得
        /// </summary>
        public static UniRx.IObservable<UniRx.Unit> GetBattleScoreTotal(bool useCache = true)
        {

            return UniRx.Observable.Create<UniRx.Unit>(
			obj =>
			{
				// Uses the same fetch-or-reuse rule, and sends the request without any time
				// window.
				if(
					ObservableUserData.battleScoreTotal.LastUpdate == System.DateTime.MinValue || 
					useCache == false
				){
					message.ReqGetBattleScoreTotal req = new message.ReqGetBattleScoreTotal();
					Network.WebSocket.ObservableSocket.Request(req).Subscribe(
					(r) => {
						ObservableUserData.battleScoreTotal.Clear();
						ObservableUserData.battleScoreTotal.LastUpdate = Network.WebSocket.ServerDateTime.Now();
						ObservableUserData.battleScoreTotal.AddAll(r.battleScoreTotals);
						obj.OnNext(UniRx.Unit.Default);
						obj.OnCompleted();
					},
					(e) => {
						obj.OnError(e);
					});
				}
				else
				{
					obj.OnNext(UniRx.Unit.Default);
					obj.OnCompleted();
				}

				return UniRx.Disposable.Create(() => {});
			});
        }
        /// <summary>
        /// キャッシュ対象データ
        /// </summary>
        static CacheData<int, structure.UserMedalInfo> userMedalInfos = 
            new CacheData<int, structure.UserMedalInfo>(v => v.medalType);

        public static CacheData<int, structure.UserMedalInfo> UserMedalInfos
        {
			// Medals are keyed by medalType, which AddUserMedal uses to find an existing entry.
			get { return userMedalInfos; }
        }

        /// <summary>
        /// メダルリストを取得
        /// </summary>
        public static UniRx.IObservable<UniRx.Unit> GetUserMedal(bool useCache = true)
        {
            return UniRx.Observable.Create<UniRx.Unit>(obj =>
            {
                // Uses the same fetch-or-reuse rule. The fetched list replaces counts that
                // AddUserMedal set locally.
                if (userMedalInfos.LastUpdate == System.DateTime.MinValue ||
					!useCache)
                {
                    message.ReqGetUserMedal req = new message.ReqGetUserMedal();
                    Network.WebSocket.ObservableSocket.Request(req).Subscribe(r =>
                    {
                        userMedalInfos.Clear();
                        userMedalInfos.LastUpdate = Network.WebSocket.ServerDateTime.Now();
						userMedalInfos.AddAll(r.userMedalList);
                        obj.OnNext(UniRx.Unit.Default);
                        obj.OnCompleted();

                    }, e =>
                    {
                        obj.OnError(e);

                    });
                }
                else
                {
                    obj.OnNext(UniRx.Unit.Default);
                    obj.OnCompleted();
                }

                return UniRx.Disposable.Create(() =>
                {
                });

            });
        }

        /// <summary>
        /// メダルを追加する
        /// </summary>
        /// <param name="add"></param>
        public static void AddUserMedal(structure.UserMedalInfo add)
        {
            // Unlike AddTicket, an existing medal's count is overwritten with add.count, not
            // increased. For example, a cached 3 and an add.count of 2 leave 2.
            structure.UserMedalInfo get = UserMedalInfos.Get(add.medalType);
            if (get == null)
            {
                UserMedalInfos.Put(add);
            }
            else
            {
                get.count = add.count;
            }
        }

        /// <summary>
        /// キャッシュ対象データ
        /// </summary>
        static CacheData<int, structure.HeroMedalInfo> heroMedalInfos = 
            new CacheData<int, structure.HeroMedalInfo>(v => v.medalId);

        /// <summary>
        /// Hero medals are keyed by medalId.
        /// </summary>
        public static CacheData<int, structure.HeroMedalInfo> HeroMedalInfos
        {
			get { return heroMedalInfos; }
		}

		/// <summary>
		/// ヒーローメダルリストを取得
		/// </summary>
		public static UniRx.IObservable<UniRx.Unit> GetHeroMedal(bool useCache = true)
		{
			return UniRx.Observable.Create<UniRx.Unit>(obj =>
			{
				// Uses the same fetch-or-reuse rule, keyed on the heroMedalInfos LastUpdate.
				if (heroMedalInfos.LastUpdate == System.DateTime.MinValue ||
					!useCache)
				{
					message.ReqGetHeroMedal req = new message.ReqGetHeroMedal();
					Network.WebSocket.ObservableSocket.Request(req).Subscribe(r =>
					{
						heroMedalInfos.Clear();
						heroMedalInfos.LastUpdate = Network.WebSocket.ServerDateTime.Now();
						heroMedalInfos.AddAll(r.heroMedalList);
						obj.OnNext(UniRx.Unit.Default);
						obj.OnCompleted();
					}, e =>
					{
						obj.OnError(e);
					});
				}
				else
				{
					obj.OnNext(UniRx.Unit.Default);
					obj.OnCompleted();
				}

				return UniRx.Disposable.Create(() =>
				{
				});
			});
		}

		/// <summary>
		/// レビューフラグを更新する
		/// </summary>
		public static UniRx.IObservable<UniRx.Unit> SetReviewFlg()
		{
			// Always sends a request, since no cache is involved.
			return UniRx.Observable.Create<UniRx.Unit>(obs =>
			{
				var req = new message.ReqSetReviewFlg();
				req.version = MainUtility.BundleVersionToNumber();
				Network.WebSocket.ObservableSocket.Request(req).Subscribe(res =>
				{
					// On success the cached user gets the version number that was sent. It is read
					// from the request object captured by the closure, not from the response.
					User.reviewFlg = req.version;
					obs.OnNext((UniRx.Unit.Default));
					obs.OnCompleted();
				}, e =>
				{
					obs.OnError(e);
				});
				return UniRx.Disposable.Create(() => {});
			});
		}

		/// <summary>
		/// ギルドリストの取得
		/// </summary>
		public static UniRx.IObservable<UniRx.Unit> GetGuildList()
		{
			// Always asks the server. On success the user's guild list is replaced in place and
			// then re-sorted by GuildUtility.
			return UniRx.Observable.Create<UniRx.Unit>(obs =>
				{
					var req = new message.ReqGetGuildList();

					Network.WebSocket.ObservableSocket.Request(req).Subscribe(res =>
					{
						// ネットワーク切断時などオンディスクのキャッシュからユーザ情報を 再構築するときにあほにならないように現状の保持をクリア
						User.guildList.Clear();
						User.guildList.AddRange(res.guildList);
						Main.Community.UserGuild.GuildUtility.SortMyGuildList();
						obs.OnNext(UniRx.Unit.Default);
						obs.OnCompleted();
					}, e =>
					{
						// On failure an information dialog is shown first. The error reaches the
						// subscriber only from the dialog's callback.
						Singleton<MainControl>.Instance.ShowInfomationDialog(e, () =>
						{
							obs.OnError(e);
						});
					});
					// Disposable.Empty means unsubscribing affects neither the request nor the
					// dialog.
					return UniRx.Disposable.Empty;
				}
			);
		}
		        
		// ギルド詳細情報の最終更新時刻
		static System.Collections.Generic.Dictionary<int, System.DateTime> guildInfoLastUpdates = new System.Collections.Generic.Dictionary<int, System.DateTime>();

		/// <summary>
		/// ギルドの詳細情報を取得する
		/// </summary>
		public static UniRx.IObservable<structure.Guild> GetGuildInfo(structure.Guild aTargetGuild)
		{
			// Fetches one guild's detail, merges it into the given guild and emits the merged
			// object once. Errors pass through the information dialog before they reach the
			// subscriber.
			return UniRx.Observable.Create<structure.Guild>(
				obs =>
				{
					var req = new message.ReqGetGuildInfo();
					req.guildId = aTargetGuild.guildId;

					Network.WebSocket.ObservableSocket.Request(req).Subscribe(res =>
						{
							// The refresh time is recorded only when the user's guild list shows
							// this guild as JOINED. IsNeedToReloadGuildInfo therefore keeps
							// reporting true for guilds that are not joined.
							if (User.guildList.Any(x => x.guildId == aTargetGuild.guildId && x.joinStatus == structure.Guild.JoinStatus.JOINED))
							{
								guildInfoLastUpdates[res.guildInfo.guildId] = Network.WebSocket.ServerDateTime.Now();
							}

							// AddGuildInfo merges the response into the target guild, and its
							// return value is the object used for the checks and the emitted
							// result from here on.
							structure.Guild targetGuild = Main.Community.UserGuild.GuildUtility.AddGuildInfo(aTargetGuild, res.guildInfo);

							// 所属ギルド情報をリロードして脱退に更新しておく
							if (User.guildList.Any(x => (x.guildId == targetGuild.guildId)) && res.guildInfo.joinStatus == structure.Guild.JoinStatus.KICKED)
							{
								// When the guild is in the user's list but the response reports
								// KICKED, the guild list is fetched again before emitting. The
								// emitted guild is then set to non-main with KICKED status. A
								// failure of that reload becomes this observable's error.
								GetGuildList().Subscribe(
									_ =>
									{
										targetGuild.isMainGuild = false;
										targetGuild.joinStatus = structure.Guild.JoinStatus.KICKED;
										obs.OnNext(targetGuild);
										obs.OnCompleted();
									},
									e =>
									{
										obs.OnError(e);
									}
								);
							}
							else
							{
								obs.OnNext(targetGuild);
								obs.OnCompleted();
							}
						}, e =>
						{
							// 解散済みのギルドの場合は、情報配達員対象から外すためにギルドIDを登録しておく
							var exception = e as Network.WebSocket.ResultException;
							// Only a ResultException with ERROR_INVALID_GUILD_ID_TO_ADMIN adds the
							// id to DissolvedGuildId. Every error, that one included, then goes
							// through the dialog.
							if (exception != null && exception.Result() == ResultCode.ERROR_INVALID_GUILD_ID_TO_ADMIN)
							{
								Singleton<MainControl>.Instance.Args().DissolvedGuildId.Add(aTargetGuild.guildId);
							}

							Singleton<MainControl>.Instance.ShowInfomationDialog(e, () =>
							{
								obs.OnError(e);
							});
					   });
					return UniRx.Disposable.Empty;
				}
			);
		}

		/// <summary>
		/// ギルド詳細情報を再取得すべき時間が経過しているかどうかをチェックする
		/// </summary>
		/// <param name="aTargetGuild">クエリを取るギルド情報</param>
		/// <returns>true:経過している false:経過していない</returns>
		public static bool IsNeedToReloadGuildInfo(structure.Guild aTargetGuild)
		{
			// A null guild, or one whose detail info is not set, always needs a reload.
			if (aTargetGuild == null || !aTargetGuild.IsSetInfo())
			{
				return true;
			}

			bool result = true;
			if (guildInfoLastUpdates.ContainsKey(aTargetGuild.guildId))
			{
				// A reload is due once 300 seconds have passed since the recorded fetch, and a
				// guild with no recorded time also needs one. For example, a fetch 299 seconds ago
				// gives false and one 300 seconds ago gives true.
				result =  (Network.WebSocket.ServerDateTime.Now() - guildInfoLastUpdates[aTargetGuild.guildId]).TotalSeconds >= 300;
			}
			return result;
		}

		/// <summary>
		/// バトル条件編成タイプ
		/// </summary>
		public enum EBattleRegulationEditType
		{
			/// <summary>
			/// Picks which of the two static BattleRegulationHolder instances
			/// BattleRegulationSwitchHolder makes current.
			/// </summary>
			Custom = 0,
			Compe,
		}

		/// <summary>
		/// ユーザバトル条件データ構造体
		/// </summary>
		public class BattleRegulationHolder
		{
			/// <summary>
			/// Keeps two regulation lists per edit mode: the work list being edited and the fixed
			/// list last applied. Apply copies work to fixed, and Revert copies fixed to work. Each
			/// copy builds new BattleRegulation objects, so edits to one list do not show in the
			/// other.
			/// </summary>
			private List<common.BattleRegulation> battleRegulationListWork = new List<common.BattleRegulation>();
			private List<common.BattleRegulation> battleRegulationListFix = new List<common.BattleRegulation>();
		
			public List<common.BattleRegulation> BattleRegulationListWork {
				get { 
					// An empty list is filled from the custom rule master data when read. After
					// Clear, or after any step that empties it, the next read yields the defaults
					// again.
					if (battleRegulationListWork.Count <= 0) {
						_init (battleRegulationListWork);
					}
					return battleRegulationListWork; 
				}
			}

			public List<common.BattleRegulation> BattleRegulationListFix {
				get { 
					if (battleRegulationListFix.Count <= 0) {
						_init (battleRegulationListFix);
					}
					return battleRegulationListFix; 
				}
			}

			/// <summary>
			/// Empties both lists, and the getters rebuild the defaults on next access.
			/// </summary>
			public void Clear ()
			{
				battleRegulationListWork.Clear ();
				battleRegulationListFix.Clear ();
			}

			public void Apply ()
			{
				_copy (battleRegulationListWork, battleRegulationListFix);
			}

			/// <summary>
			/// Revert reads the fixed list through its field, not its getter. If that list is still
			/// empty, the work list ends up empty and is refilled with defaults on its next read.
			/// </summary>
			public void Revert ()
			{
				_copy (battleRegulationListFix, battleRegulationListWork);
			}

			private void _init (List<common.BattleRegulation> regulationList)
			{
				// Each master record gives one regulation, disabled and with its int, float and
				// bool values zeroed. SetValue then applies the record's default value.
				Singleton<AcMasterDataCustomRule>.Instance.GetRecordList (true).ForEach ((r) => {
					var regulation = new common.BattleRegulation ();
					regulation.type = (common.BattleRegulation.RegulationType)r.type;
					regulation.enabled = false;
					regulation.valueInt = 0;
					regulation.valueFloat = 0f;
					regulation.valueBool = false;
					regulation.SetValue (r.DefaultValue ());
					regulationList.Add (regulation);
				});
			}

			private void _copy (List<common.BattleRegulation> src, List<common.BattleRegulation> dest)
			{
				dest.Clear ();
				foreach (var br in src) {
					// The copy takes enabled, type and the three value fields. Options are added
					// to the new object's own options list, so the two lists are separate while
					// the option elements are carried over as they are.
					var newBr = new common.BattleRegulation () {
						enabled = br.enabled,
						type = br.type,
						valueBool = br.valueBool,
						valueFloat = br.valueFloat,
						valueInt = br.valueInt
					};
					newBr.options.AddRange (br.options);

					dest.Add (newBr);
				}
			}
		}

		/// <summary>
		/// ユーザバトル条件データ構造体
		/// </summary>
		static BattleRegulationHolder battleRegulationHolderCustom = new BattleRegulationHolder ();
		static BattleRegulationHolder battleRegulationHolderCompe = new BattleRegulationHolder ();
		/// <summary>
		/// Starts as the Custom holder. It is public, so it can be reassigned directly as well as
		/// through BattleRegulationSwitchHolder.
		/// </summary>
		public static BattleRegulationHolder battleRegulationHolder = battleRegulationHolderCustom; 
		public static System.Collections.Generic.List<common.BattleRegulation> BattleRegulationList
		{
			get
			{
				if (battleRegulationHolder.BattleRegulationListWork.Count == 0) {
					var defaultList = Singleton<AcMasterDataCustomRule>.Instance.GetRecordList (true);
					defaultList.ForEach ((r) => {
						var regulation = new common.BattleRegulation ();
						regulation.type = (common.BattleRegulation.RegulationType)r.type;
						regulation.enabled = false;
						regulation.valueInt = 0;
						regulation.valueFloat = 0f;
						regulation.valueBool = false;
						regulation.SetValue (r.DefaultValue ());
						battleRegulationHolder.BattleRegulationListWork.Add (regulation);
					});
				}
				// Returns the current holder's work list, which its getter has already filled with
				// defaults if it was empty.
				return battleRegulationHolder.BattleRegulationListWork;
			}
		}

		/// <summary>
		/// バトル条件を取得
		/// </summary>
		public static common.BattleRegulation GetBattleRegulationByType (int type)
		{
			// Compares by integer value, and returns null when the current work list has no
			// regulation of that type.
			return BattleRegulationList.FirstOrDefault (br => (int)br.type == (int)type);
		}

		/// <summary>
		/// ユーザバトル条件データのホルダーの切り替え
		/// </summary>
		public static void BattleRegulationSwitchHolder(EBattleRegulationEditType type)
		{
			// Any value other than Custom selects the competition holder.
			battleRegulationHolder = (type == EBattleRegulationEditType.Custom) ? battleRegulationHolderCustom : battleRegulationHolderCompe;
		}

		/// <summary>
		/// カレントのユーザバトル条件データのホルダー
		/// </summary>
		public static BattleRegulationHolder BattleRegulationHolderCurrent
		{
			get 
			{
				return battleRegulationHolder; 
			}
		}

		// フィルター属性タイプ
		static List<int> fillterAttrType = new List<int>();
		/// <summary>
		/// The filter lists are handed out by reference and never replaced. Callers edit them
		/// directly, and Clear empties them.
		/// </summary>
		public static List<int> FillterAttrType {
			get { return fillterAttrType; }
		}

		// フィルターレアリティ
		static List<int> fillterRare = new List<int>();
		public static List<int> FillterRare {
			get { return fillterRare; }
		}

		// フィルタースキルタイプ
		static List<int> fillterSkillType = new List<int>();
		public static List<int> FillterSkillType {
			get { return fillterSkillType; }
		}

		// ソートタイプ
		static Account.DeckEdit.CardList.SortType sortType = Account.DeckEdit.CardList.SortType.NONE;
		/// <summary>
		/// Clear resets the sort type to NONE.
		/// </summary>
		public static Account.DeckEdit.CardList.SortType SortType{
			get { return sortType; }
			set { sortType = value; }
		}

		static List<int> fillterToggleOnIdx = new List<int>();
		public static List<int> FillterToggleOnIdx {
			get { return fillterToggleOnIdx; }
		}
		
		// guild.limitedPurchase
		static System.Collections.Generic.List<structure.LimitedPurchase> limitedPurchaseList = null;

		public static System.Collections.Generic.List<structure.LimitedPurchase> LimitedPurchaseList
		{
			get
			{
				// The list is created on first access, and Clear does not reset it.
				if(limitedPurchaseList == null) limitedPurchaseList = new System.Collections.Generic.List<structure.LimitedPurchase>();
				return limitedPurchaseList;
			}
		}

		/// <summary>
		/// EndTime and ResultTime are computed once, when the room is added to the list.
		/// </summary>
		private class CompeJoinInfo {
			public common.CompetitionRoom CompeRoom;
			public int EndTime;
			public int ResultTime;
		}

		/// <summary>
		/// Kept ordered by ResultTime, earliest first. Entries are added only for rooms the user
		/// owns or joined, and removed only by RemoveJoinCompe.
		/// </summary>
		private static List<CompeJoinInfo> joinCompeList = new List<CompeJoinInfo>();

		/// <summary>
		/// 参加済みコンペルーム一覧を取得
		/// </summary>
		public static UniRx.IObservable<UniRx.Unit> GetJoinCompeList() {
			return UniRx.Observable.Create<UniRx.Unit>(obs => {
				var req = new message.ReqGetJoinCompetition();
				Network.WebSocket.ObservableSocket.Request(req).Subscribe(res => {
					// Each room goes through _addCompeRoomInfo. Rooms already listed keep their
					// earlier entry, and rooms missing from the response are not removed.
					for (int i = 0; i < res.joinRoomList.Count; ++i) {
						_addCompeRoomInfo(res.joinRoomList[i]);
					}
					obs.OnNext(UniRx.Unit.Default);
					obs.OnCompleted();
				}, e => {
					obs.OnError(e);
				});
				return UniRx.Disposable.Empty;
			});
		}

		/// <summary>
		/// コンペ専用ルールのバトルだけプレイ可能か
		/// </summary>
		public static bool CanPlayCompetitionBattleOnly() {
			// Only OPEN and FIXED allow competition-only play. AGGREGATING, or having no current
			// room, gives false.
			var joinCompeRoom = GetJoinInSessionCompe();

			if (joinCompeRoom == null) {
				return false;
			}
			
			return joinCompeRoom.competitionState == common.CompetitionState.OPEN || joinCompeRoom.competitionState == common.CompetitionState.FIXED;
		}

		/// <summary>
		/// 開催中、または抽出時間中のコンペルーム情報を取得
		/// </summary>
		/// <returns>存在しない場合はNullを返す</returns>
		public static common.CompetitionRoom GetJoinInSessionCompe() {
			// Returns null at once when LcUtility reports the list as null or empty, before the
			// master switch is read.
			if (LcUtility.IsNullOrEmpty(joinCompeList)) {
				return null;
			}

            var master = AcMasterDataAll.GetById("COMPE_DISABLE_SWITCH");
            // Continues only when the COMPE_DISABLE_SWITCH record exists and its param1 is zero or
            // less. A missing record or a positive param1 gives null.
            if (master != null && master.param1 <= 0)
            {
			    // The first entry the user owns or joined wins, provided it started before now and
			    // its user status is not STANDBY. Because the list is ordered by ResultTime, this
			    // is the matching room with the earliest result time.
			    int now = Network.WebSocket.ServerDateTime.Now().ToUnixTime();
			    // 開催中のコンペを探す
			    CompeJoinInfo target = joinCompeList.FirstOrDefault(x => x.CompeRoom.IsOwnerOrJoined() && x.CompeRoom.competitionStartTime < now && x.CompeRoom.userStatus != common.CompeUserStatus.STANDBY);

			    if (target != null) {
				    // The state is recomputed from the stored times on each call and written into
				    // the cached room object. For example, with EndTime 4600 and ResultTime 5200,
				    // now 4000 gives OPEN, now 5000 gives AGGREGATING and now 5300 gives FIXED.
				    if (target.ResultTime < now) {
					    // 算出中
					    target.CompeRoom.competitionState = common.CompetitionState.FIXED;
				    }
				    else if (target.EndTime < now) {
					    // 抽出中
					    target.CompeRoom.competitionState = common.CompetitionState.AGGREGATING;
				    }
				    else {
					    // 開催中
					    target.CompeRoom.competitionState = common.CompetitionState.OPEN;
				    }
				    return target.CompeRoom;
			    }
			    else {
				    return null;
			    }
            }
            return null;
		}

		/// <summary>
		/// 参加済のコンペ数
		/// </summary>
		/// <returns></returns>
		public static int GetNumJoinedCompe() {
			// Counts owned or joined rooms that are not in STANDBY, regardless of their times.
			return joinCompeList.Count(x => x.CompeRoom.IsOwnerOrJoined() && x.CompeRoom.userStatus != common.CompeUserStatus.STANDBY);
		}

		/// <summary>
		/// 参加済みルーム情報をローカルに保存しているリストを更新する
		/// </summary>
		public static void UpdateJoinCompe(common.CompetitionRoom aCompeRoom) {
			// A null room is ignored, and a roomId that is already listed is not updated.
			if (aCompeRoom != null) {
				_addCompeRoomInfo(aCompeRoom);
			}
		}

		/// <summary>
		/// 参加済みコンペのリストに入ってるコンペ情報を削除
		/// </summary>
		public static void RemoveJoinCompe(int aCompeRoomId) {
			// Removes every entry with that room id, and an unknown id changes nothing.
			joinCompeList.RemoveAll(x => x.CompeRoom.roomId == aCompeRoomId);
		}

		/// <summary>
		/// 引数に渡されたルーム情報を参加済みリストに追加
		/// 追加した場合、リストを結果時刻順にソートしなおす
		/// </summary>
		private static void _addCompeRoomInfo(common.CompetitionRoom aCompeRoom) {
			// Rooms the user neither owns nor joined are skipped, as are rooms whose id is already
			// in the list.
			if (aCompeRoom.IsOwnerOrJoined()) {
				if (joinCompeList.All(x => x.CompeRoom.roomId != aCompeRoom.roomId)) {
					// EndTime is the start time plus competitionTermMinutes. ResultTime adds
					// COMPE_AGGREGATE_TIME param1 minutes on top, and both are converted back with
					// ToUnixTime. For example, a 60 minute term and a param1 of 10 put EndTime 60
					// minutes and ResultTime 70 minutes after the start.
					joinCompeList.Add(new CompeJoinInfo() {
						CompeRoom = aCompeRoom,
						EndTime = Network.WebSocket.ServerDateTime.FromUnixTime(aCompeRoom.competitionStartTime).AddMinutes(aCompeRoom.competitionTermMinutes).ToUnixTime(),
						ResultTime = Network.WebSocket.ServerDateTime
							.FromUnixTime(aCompeRoom.competitionStartTime)
							.AddMinutes(aCompeRoom.competitionTermMinutes + AcMasterDataAll.GetById("COMPE_AGGREGATE_TIME").param1)
							.ToUnixTime()
					});
					// After each insert the list is re-sorted by ResultTime ascending, and the
					// comparator subtracts the two int times.
					joinCompeList.Sort((a, b) => {
						return a.ResultTime - b.ResultTime;
					});
				}
			}
		}
    }
}
