/*
 * Keeps a list of values and, when a key selector is given, a dictionary from each value's key to
 * the value. Add and AddAll append to the list and put into the map, while Put and Remove change
 * the map and then rebuild the list from the map's values. Get reads only the map, so without a
 * key selector it returns default(V). LastUpdate is reset to DateTime.MinValue on construction and
 * in Clear.
 */
namespace Main
{
    namespace CacheData
    {
        using System;
        using System.Collections.Generic;
        using System.Linq;
        using UniRx;

        /// <summary>
        /// データキャッシュ汎用クラス
        /// key1, key2が必要な処理はKは Tuple<K1, K2> とし、Get(Tuple)を使うこと
        /// </summary>
        public class CacheData<K, V>
        {
            /// <summary>
            /// キャッシュクリアしてたらこれを初期値にしておく
            /// </summary>
            public DateTime LastUpdate { get; set; }

            // データ
            private List<V> list;
            /// <summary>
            /// Null when no key selector was given; Get and the two-key Get then return default(V),
            /// and Put and Remove require the selector.
            /// </summary>
            private Dictionary<K, V> map;

            private Func<V, K> keySelector;
            /// <summary>
            /// コンストラクタ KeySelectorを指定しない場合、List以外が機能しない。
            /// </summary>
            /// <param name="keySelector">キー取得方法</param>
            public CacheData(Func<V, K> keySelector = null)
            {
                LastUpdate = DateTime.MinValue;
                list = new List<V>();
                if (keySelector != null)
                {
                    map = new Dictionary<K, V>();
                }
                this.keySelector = keySelector;
            }

            /// <summary>
            /// Listをキャッシュに突っ込む
            /// 既に値があった場合は上書きされる
            /// </summary>
            /// <param name="list">追加するリスト</param>
            public void AddAll(List<V> list)
            {
                this.list.AddRange(list);
                if (keySelector != null)
                {
                    // Puts each value of the whole accumulated list into the map, not only the new
                    // ones, in list order.
                    this.list.ForEach(data => HashMap.Put(map, keySelector(data), data));
                }
            }

            /// <summary>
            /// キャッシュデータを取得する
            /// </summary>
            /// <param name="key1">第1キー</param>
            /// <param name="key2">第2キー</param>
            public V Get<K1, K2>(K1 key1, K2 key2)
            {
                // The two-key form works only when K is exactly UniRx.Tuple<K1, K2>. Example: for
                // CacheData<Tuple<int, int>, V>, Get(1, 2) looks up new Tuple<int, int>(1, 2),
                // while Get(1, 2L) infers K2 as long, the types differ and default(V) is returned.
                if (typeof(K) == typeof(UniRx.Tuple<K1, K2>))
                {
                    if (map == null)
                    {
                        return default(V);
                    }

                    var key = new UniRx.Tuple<K1, K2>(key1, key2);
                    // The cast through object is needed because the compiler cannot relate the
                    // constructed tuple to K; the type check above makes it valid.
                    return HashMap.Get(map, (K)(object)key);
                }
                return default(V);
            }

            /// <summary>
            /// キャッシュデータを取得する
            /// </summary>
            /// <param name="key">キー情報</param>
            public V Get(K key)
            {
                if (map == null)
                {
                    return default(V);
                }
                // 指定したキーに対応する値を取得する
                return HashMap.Get(map, key);
            }

            /// <summary>
            /// キャッシュデータのリストを取得する
            /// </summary>
            public List<V> List()
            {
                return list;
            }

            /// <summary>
            /// キャッシュデータの件数を取得する
            /// </summary>
            public int Count()
            {
                return list.Count;
            }

            /// <summary>
            /// データを単体で追加する
            /// 既に同じキーでデータがある場合は上書きされる。
            /// </summary>
            /// <param name="data">追加情報</param>
            public void Add(V data)
            {
                // The list keeps every added value, including one whose key was already present.
                list.Add(data);
                if (keySelector != null)
                {
                    HashMap.Put(map, keySelector(data), data);
                }
            }
            
            /// <summary>
            ///  データを単体で追加する 返ってくるのは置き換え前データ
            /// </summary>
            /// <param name="data"></param>
            /// <returns></returns>
            public V Put(V data)
            {
                // Requires a key selector. Rebuilding from map.Values leaves the list with one
                // value per key, in dictionary order.
                V before = Get(keySelector(data));
                HashMap.Put(map, keySelector(data), data);
                list = map.Values.ToList();
                return before;
            }

            /// <summary>
            /// データを削除する
            /// </summary>
            public V Remove(K key)
            {
                // Like Put, this rebuilds the list from the map, so list order follows the
                // dictionary afterwards.
                V deleteData = HashMap.Rm(map, key);
                list = map.Values.ToList();
                return deleteData;
            }

            /// <summary>
            /// キャッシュをクリアする
            /// </summary>
            public void Clear()
            {
                LastUpdate = DateTime.MinValue;
                list.Clear();
                if (map != null)
                {
                    map.Clear();
                }
            }
        }
    }
}
