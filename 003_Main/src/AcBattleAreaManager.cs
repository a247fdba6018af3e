/*
 * Keeps battle objects in a linear quadtree over the horizontal x/z plane, so that nearby objects
 * can be found without scanning all of them. Init sizes one flat cell array that holds every level
 * back to back. A position becomes a Morton order: it is clamped into the area, divided by the
 * finest cell size, and its x bits are interleaved into the even bit positions and its y bits into
 * the odd ones. Static and dynamic objects are filed into cells through nodes, and each frame
 * Update moves dynamic nodes whose order changed and drops destroyed ones. Queries read one cell
 * with its descendants, or a 3x3 neighbourhood of same-level cells, and need Init to have run
 * first.
 */
using System.Collections.Generic;
using UnityEngine;
using Cute;

/// <summary>
/// バトルシーンのエリア分け（木構造）管理
/// </summary>
public partial class AcBattleAreaManager : Singleton<AcBattleAreaManager> {
    /// <summary>
    /// 分割数（各軸）
    /// とりあえず4段固定
    /// </summary>
    [SerializeField]
    private int m_splitLevelKari = 4;
    /// <summary>
    /// Only x and z are used: Start passes them to Init as the 2D center.
    /// </summary>
    [SerializeField]
    private Vector3 m_centerKari = Vector3.zero;
    /// <summary>
    /// Full width (x) and depth (z) of the area; with the default 200 and 4 levels, the finest
    /// cells are 25 units wide.
    /// </summary>
    [SerializeField]
    private Vector2 m_areaSizeKari = new Vector2(200, 200);

    /// <summary>
    /// Upper bound for the level count; at 8 levels the finest grid is 128x128 and the array holds
    /// 21845 cells.
    /// </summary>
    private const int MAX_SPLIT_LEVEL = 8;

    /// <summary>
    /// エリアセル配列一次元化による計算量削減用。
    /// レベル階層別のセル総数。
    /// </summary>
    private List<int> m_cellCountPerLevels = new List<int>();

    /// <summary>
    /// データセル
    /// </summary>
    private AcAreaCell<AcBattleObject>[] m_cells;
    /// <summary>
    /// 静止物体データ
    /// </summary>
    private List<AcAreaNode<AcBattleObject>> m_staticNodes = new List<AcAreaNode<AcBattleObject>>();
    /// <summary>
    /// 動作物体データ
    /// </summary>
    private List<AcAreaNode<AcBattleObject>> m_dynamicNodes = new List<AcAreaNode<AcBattleObject>>();
    /// <summary>
    /// Gives constant-time lookup of a dynamic object's node for duplicate checks and removal,
    /// while m_dynamicNodes keeps the list that is walked every frame.
    /// </summary>
    private Dictionary<AcBattleObject, AcAreaNode<AcBattleObject>> m_dynamicNodeDic = new Dictionary<AcBattleObject, AcAreaNode<AcBattleObject>>();

    /// <summary>
    /// 左上の角
    /// </summary>
    private Vector2 m_upleftCorner = new Vector2();
    /// <summary>
    /// エリア幅
    /// </summary>
    private Vector2 m_size = new Vector2();
    /// <summary>
    /// 最下位単位エリアのサイズ
    /// </summary>
    private Vector2 m_unitSize = new Vector2();
    /// <summary>
    /// エリアの分割レベル
    /// </summary>
    private int m_splitLevel;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(int aSplitLevel, Vector2 aCenter, Vector2 aSize) {
        // MEMO:奇数分割の時は領域境界付近での物体を見逃す怖れがあるので止めています。
        // MEMO:わざわざ最下位レベルを4以下にすることはないでしょう計算的な意味で。
        if(aSplitLevel < 2) {
            // At least two levels, so the root always has a 2x2 grid beneath it.
            aSplitLevel = 2;
        }
        
        // MEMO:多すぎると各所の処理が重くなるので注意
        if(aSplitLevel > MAX_SPLIT_LEVEL) {
            aSplitLevel = MAX_SPLIT_LEVEL;
        }

        // Entry i holds 4^i, the cell count of level i+1; level 1 is the single root cell.
        m_cellCountPerLevels.Add(1);
        // Runs one past the last level so that the final entry, 4^L, can size the array below.
        for(int i=1;i<aSplitLevel+1;i++) {
            m_cellCountPerLevels.Add(m_cellCountPerLevels[i - 1] * 4);
        }

        // (4^L - 1) / 3 is the sum 1 + 4 + ... + 4^(L-1), one slot per cell of every level; for L
        // = 4 that is (256 - 1) / 3 = 85. All slots start null.
        m_cells = new AcAreaCell<AcBattleObject>[((m_cellCountPerLevels[aSplitLevel] - 1) / 3)];

        // Minimum corner of the area in x/z; positions are measured from here.
        m_upleftCorner = aCenter - aSize * 0.5f;
        m_size = aSize;
        // The finest level has 2^(L-1) cells per side, e.g. 200 / 8 = 25 for L = 4.
        m_unitSize = aSize / (1 << (aSplitLevel - 1));
        m_splitLevel = aSplitLevel;
    }

    /// <summary>
    /// 静止物体の登録。
    /// </summary>
    public void RegistStaticObject(AcBattleObject aObj) {
        // A linear scan keeps each static object registered at most once.
        for(int i=0,max=m_staticNodes.Count;i<max;i++) {
            if(m_staticNodes[i].obj == aObj) {
                return;
            }
        }
        // The node is filed by the object's position at this moment; static nodes are never
        // refiled by UpdateDynamicObject.
        var node = this.RegistObject(aObj);
        m_staticNodes.Add(node);
    }

    /// <summary>
    /// 静止物体の登録解除
    /// </summary>
    public void UnregistStaticObject(AcBattleObject aObj) {
        AcAreaNode<AcBattleObject> node = null;
        for(int i=0,max=m_staticNodes.Count;i<max;i++) {
            if(m_staticNodes[i].obj == aObj) {
                node = m_staticNodes[i];
                m_staticNodes.RemoveAt(i);
                break;
            }
        }
        // An object that was never registered leaves node null, which UnregistNode ignores.
        this.UnregistNode(node);
    }

    /// <summary>
    /// 動作物体の登録。
    /// </summary>
    public void RegistDynamicObject(AcBattleObject aObj) {
        AcAreaNode<AcBattleObject> node = null;
        // Already registered: a second call does nothing.
        if(m_dynamicNodeDic.TryGetValue(aObj, out node)) {
            return;
        }
        node = this.RegistObject(aObj);
        m_dynamicNodeDic.Add(aObj, node);
        m_dynamicNodes.Add(node);
    }

    /// <summary>
    /// 動作物体の登録解除
    /// </summary>
    public void UnregistDynamicObject(AcBattleObject aObj) {
        AcAreaNode<AcBattleObject> node = null;
        if(!m_dynamicNodeDic.TryGetValue(aObj, out node)) {
            return;
        }
        // The list has to be searched by reference, because the dictionary gives the node but not
        // its list position.
        for(int i=0,max=m_dynamicNodes.Count;i<max;i++) {
            if(m_dynamicNodes[i] == node) {
                m_dynamicNodes.RemoveAt(i);
                break;
            }
        }
        m_dynamicNodeDic.Remove(aObj);
        this.UnregistNode(node);
    }

    /// <summary>
    /// Query at the finest level: only the finest cell that holds aPos.
    /// </summary>
    public List<AcBattleObject> GetAreaObjects(Vector3 aPos) {
        return this.GetAreaObjects(m_splitLevel, aPos);
    }

    public List<AcBattleObject> GetAreaObjects(int aLevel, Vector3 aPos) {
        if(aLevel > m_splitLevel) {
            aLevel = m_splitLevel;
        }
        // Level 1 is the root and covers everything, so it goes straight to the full object list.
        if(aLevel == 1) {
            return this.GetAreaObjects(1, 0);
        }

        // 座標から最下位領域のInterleave16コードを求める
        uint order = PositionToMortonOrder(new Vector2(aPos.x, aPos.z));
        // Dropping two bits per level climbs to the ancestor at aLevel; e.g. with L = 4 and aLevel
        // = 2, order 45 (binary 101101) becomes 45 >> 4 = 2.
        order >>= (2 * (m_splitLevel - aLevel));
        return this.GetAreaObjects(aLevel, order);
    }

    /// <summary>
    /// Allocates a fresh list per call; the overload that takes a list lets callers reuse one.
    /// </summary>
    public List<AcBattleObject> GetAreaObjects(int aLevel, uint aMortonOrder) {
        var ret = new List<AcBattleObject>();
        this.GetAreaObjects(aLevel, aMortonOrder, ret);
        return ret;
    }

    /// <summary>
    /// 3x3 neighbourhood around the finest cell that holds aPos.
    /// </summary>
    public List<AcBattleObject> GetAroundAreaObjects(Vector3 aPos) {
        return this.GetAroundAreaObjects(m_splitLevel, aPos);
    }

    public List<AcBattleObject> GetAroundAreaObjects(int aLevel, Vector3 aPos) {
        if(aLevel > m_splitLevel) {
            aLevel = m_splitLevel;
        }
        if(aLevel == 1) {
            return this.GetAreaObjects(1, 0);
        }

        // 座標から最下位領域のInterleave16コードを求める
        uint order = PositionToMortonOrder(new Vector2(aPos.x, aPos.z));
        order >>= (2 * (m_splitLevel - aLevel));
        return this.GetAroundAreaObjects(aLevel, order);
    }

    /// <summary>
    /// aMortonOrder has to be an order at aLevel, not at the finest level; the positional overload
    /// shifts it first.
    /// </summary>
    public List<AcBattleObject> GetAroundAreaObjects(int aLevel, uint aMortonOrder) {
        if(aLevel > m_splitLevel) {
            aLevel = m_splitLevel;
        }
        if(aLevel == 1) {
            return this.GetAreaObjects(1, 0);
        }
        // ０番になるかどうかで４パターン。
        // 含む階層以外は左右上下階層関係なく含む４領域を求める。
        // それ以外は、
        //
        // ０番時は
        //   親の左上から右下モートンオーダ－を含む親がどこかまでの領域の３領域と
        //   （０番領域とその領域の仲良し２領域とその仲良し１領域）
        //   親の左上左上から全て２の領域（その時の親の一つ下の右下領域）がある
        //   かチェック。
        //
        //   左右上下すべて同じ手法で領域を求める。
        //

        List<uint> aroundList = new List<uint>();

        // Collects up to nine orders: the cell itself, the rest of its parent's 2x2 block, and the
        // neighbours outside that block. Neighbours beyond the area edge are skipped, so edge
        // cells get fewer.
        aroundList.Add(aMortonOrder);

        // Bit 0 is the low x bit and bit 1 the low y bit, so mod4 is 0 for even x and y, 1 for odd
        // x, 2 for odd y and 3 for both odd; the branches below call lower x left and lower y up.
        uint mod4 = aMortonOrder & 0x00000003;
        if(mod4 == 0) {
            // +1, +2 and +3 are the right, lower and lower-right siblings.
            aroundList.Add(aMortonOrder + 1);
            aroundList.Add(aMortonOrder + 2);
            aroundList.Add(aMortonOrder + 3);

            // 左の領域がどこまでか探査（要再帰して数検索してリストに入れる）
            uint border = aMortonOrder;
            int level = 0;
            // Decrements the interleaved x: trailing zero x bits become ones, and the first set x
            // bit is cleared below. When no x bit is set within this level's aLevel - 1 bits, x is
            // 0, level passes aLevel - 2 and there is no left neighbour. E.g. x = 4 (x bits 0, 0,
            // 1 from low to high) becomes 1, 1, 0 = 3.
            while((aMortonOrder >> level * 2) % 2 == 0) {
                // 置き換え
                border |= 0x00000001u << (2 * level);
                level++;

                if(level > aLevel - 2) {
                    break;
                }
            }

            if(level <= aLevel - 2) {
                // 寄り目
                border &= ~(0x00000001u << (2 * level));

                aroundList.Add(border);
                // The left neighbour has the same even y, so +2 is the cell below it.
                aroundList.Add(border + 2);
            }

            // 上の領域がどこまでか探査（要再帰して数検索してリストに入れる）
            border = aMortonOrder;
            level = 0;
            // The same decrement on the y bits (odd positions) finds the neighbour above.
            while(((aMortonOrder >> level * 2) & 2) == 0) {
                // 置き換え
                border |= 0x00000002u << (2 * level);
                level++;

                if(level > aLevel - 2) {
                    break;
                }
            }

            if(level <= aLevel - 2) {
                // 寄り目
                border &= ~(0x00000002u << (2 * level));

                // The neighbour above and, with +1, the one above-right, since its low x bit is 0.
                aroundList.Add(border);
                aroundList.Add(border + 1);


                // Decrementing x of the upper neighbour gives the upper-left diagonal.
                uint border2 = border;
                level = 0;
                // The test reads border while border2 collects the changes, so the loop sees the
                // unchanged bits.
                while((border >> level * 2) % 2 == 0) {
                    // 置き換え
                    border2 |= 0x00000001u << (2 * level);
                    level++;

                    if(level > aLevel - 2) {
                        break;
                    }
                }

                if(level <= aLevel - 2) {
                    // 寄り目
                    border2 &= ~(0x00000001u << (2 * level));

                    aroundList.Add(border2);
                }
            }
        } else if(mod4 == 1) {
            // Left, lower-left and lower siblings.
            aroundList.Add(aMortonOrder - 1);
            aroundList.Add(aMortonOrder + 1);
            aroundList.Add(aMortonOrder + 2);

            // 右の領域がどこまでか探査（要再帰して数検索してリストに入れる）
            uint border = aMortonOrder;
            int level = 0;
            // Counts the trailing one x bits. Within range, x has no bits above 2*(aLevel-2), so
            // at the right edge level reaches aLevel - 1 and no neighbour is added.
            while((aMortonOrder >> level * 2) % 2 == 1) {
                // 置き換え
                level++;
            }
            // Increments the interleaved x: trailing ones are cleared and the next x bit is set.
            // E.g. x bits 1, 1, 0 (x = 3) become 0, 0, 1 (x = 4).
            if(level <= aLevel - 2) {
                // 0x55555555 keeps only the x bits, so only the x bits below level, the carried ones,
                // are cleared.
                border = (uint)((aMortonOrder & ~(0x55555555u & ((1u << (2 * level)) - 1))) | (0x00000001 << (2 * level)));

                aroundList.Add(border);
                // The right neighbour now has low x bit 0 and low y bit 0, so +2 is the cell below
                // it.
                aroundList.Add(border + 2);
            }

            // 上の領域がどこまでか探査（要再帰して数検索してリストに入れる）
            border = aMortonOrder;
            level = 0;
            while(((aMortonOrder >> level * 2) & 2) == 0) {
                // 置き換え
                border |= 0x00000002u << (2 * level);
                level++;

                if(level > aLevel - 2) {
                    break;
                }
            }

            if(level <= aLevel - 2) {
                // 寄り目
                border &= ~(0x00000002u << (2 * level));

                aroundList.Add(border);
                // The upper cell keeps the odd x, so -1 is the upper-left.
                aroundList.Add(border - 1);

                level = 0;
                // From the upper neighbour, an x increment gives the upper-right diagonal.
                while((border >> level * 2) % 2 == 1) {
                    level++;
                }
                if(level <= aLevel - 2) {
                    uint border2 = (uint)((border & ~(0x55555555u & ((1u << (2 * level)) - 1))) | (0x00000001 << (2 * level)));

                    aroundList.Add(border2);
                }
            }
        } else if(mod4 == 2) {
            // Upper, upper-right and right siblings.
            aroundList.Add(aMortonOrder - 2);
            aroundList.Add(aMortonOrder - 1);
            aroundList.Add(aMortonOrder + 1);

            // 左の領域がどこまでか探査（要再帰して数検索してリストに入れる）
            uint border = aMortonOrder;
            int level = 0;
            while((aMortonOrder >> level * 2) % 2 == 0) {
                // 置き換え
                border |= 0x00000001u << (2 * level);
                level++;

                if(level > aLevel - 2) {
                    break;
                }
            }

            if(level <= aLevel - 2) {
                // 寄り目
                border &= ~(0x00000001u << (2 * level));

                aroundList.Add(border);
                // -2 clears the odd low y bit of the left neighbour, which gives the upper-left.
                aroundList.Add(border - 2);
            }

            // 下の領域がどこまでか探査（要再帰して数検索してリストに入れる）
            level = 0;
            // Counts the trailing one y bits for a y increment, which finds the neighbour below.
            while(((aMortonOrder >> level * 2) & 2) != 0) {
                // 置き換え
                level++;
            }
            if(level <= aLevel - 2) {
                // 0xAAAAAAAA keeps only the y bits, the same way 0x55555555 does for the x
                // increment.
                uint border2 = (uint)((aMortonOrder & ~(0xAAAAAAAAu & ((1u << (2 * level)) - 1))) | (0x00000002 << (2 * level)));

                aroundList.Add(border2);
                // The lower neighbour has even x, so +1 is the lower-right.
                aroundList.Add(border2 + 1);


                uint border3 = border2;
                level = 0;
                // Decrementing x of the lower neighbour gives the lower-left diagonal.
                while((border2 >> level * 2) % 2 == 0) {
                    border3 |= 0x00000001u << (2 * level);
                    level++;

                    if(level > aLevel - 2) {
                        break;
                    }
                }

                if(level <= aLevel - 2) {
                    // 寄り目
                    border3 &= ~(0x00000001u << (2 * level));

                    aroundList.Add(border3);
                }
            }
        } else if(mod4 == 3) {
            // Upper-left, upper and left siblings.
            aroundList.Add(aMortonOrder - 3);
            aroundList.Add(aMortonOrder - 2);
            aroundList.Add(aMortonOrder - 1);

            // 左の領域がどこまでか探査（要再帰して数検索してリストに入れる）
            uint border = aMortonOrder;
            int level = 0;
            // x increment: this gives the neighbour to the right and, with -2, the upper-right.
            while((aMortonOrder >> level * 2) % 2 == 1) {
                // 置き換え
                level++;
            }
            if(level <= aLevel - 2) {
                border = (uint)((aMortonOrder & ~(0x55555555u & ((1u << (2 * level)) - 1))) | (0x00000001 << (2 * level)));
                aroundList.Add(border);
                aroundList.Add(border - 2);
            }

            // 下の領域がどこまでか探査（要再帰して数検索してリストに入れる）
            level = 0;
            while(((aMortonOrder >> level * 2) & 2) != 0) {
                // 置き換え
                level++;
            }
            if(level <= aLevel - 2) {
                // y increment: this gives the neighbour below and, with -1, the lower-left.
                border = (uint)((aMortonOrder & ~(0xAAAAAAAAu & ((1u << (2 * level)) - 1))) | (0x00000002 << (2 * level)));
                aroundList.Add(border);
                aroundList.Add(border - 1);

                level = 0;
                // Incrementing x of the lower neighbour gives the lower-right diagonal.
                while((border >> level * 2) % 2 == 1) {
                    level++;
                }
                if(level <= aLevel - 2) {
                    uint border2 = (uint)((border & ~(0x55555555u & ((1u << (2 * level)) - 1))) | (0x00000001 << (2 * level)));

                    aroundList.Add(border2);
                }
            }
        }

        // Each order is gathered together with its descendants below aLevel, all into one list.
        var ret = new List<AcBattleObject>();
        for(int i=0, max=aroundList.Count;i < max;i++) {
            this.GetAreaObjects(aLevel, aroundList[i], ret);
        }
        return ret;
    }
    /// <summary>
    /// ノードを登録する
    /// </summary>
    protected AcAreaNode<AcBattleObject> RegistObject(AcBattleObject aObj) {
        // 座標を取得
        var pos = aObj.trans.position;

        // 座標から最下位領域のInterleave16コードを求める
        var order = PositionToMortonOrder(new Vector2(pos.x, pos.z));

        var node = new AcAreaNode<AcBattleObject>()
        {
            obj = aObj,
        };
        // RegistNode receives the finest-level order of the object's current position.
        this.RegistNode(node, order);

        return node;
    }


    /// <summary>
    /// ノードを登録する解除
    /// </summary>
    protected void UnregistNode(AcAreaNode<AcBattleObject> aNode) {
        if(null == aNode) return;

        var cell = aNode.cell;
        cell.RemoveNode(aNode);
        // After RemoveNode, a cell with no end node counts as empty, and its slot is cleared so
        // that queries skip it.
        if(cell.endNode == null) {
            // The cell carries its own level and order, which map back to its slot.
            uint index = this.GetCellIndex(cell.splitLevel, cell.mortonOrder);
            m_cells[index] = null;
        }
    }
    /// <summary>
    /// 指定したエリア番号、モートン順序のAreaNodeのオブジェクトをリストに追加する
    /// </summary>
    public void GetAreaObjects(int aLevel, uint aMortonOrder, List<AcBattleObject> aList) {
        if(aLevel > m_splitLevel) {
            aLevel = m_splitLevel;
        }
        // Level 1 is answered from the registration lists instead of the cells.
        if(aLevel == 1) {
            // 全体要求
            int max = m_staticNodes.Count;
            for(int i = 0;i < max;i++) {
                aList.Add(m_staticNodes[i].obj);
            }
            max = m_dynamicNodes.Count;
            for(int i = 0;i < max;i++) {
                aList.Add(m_dynamicNodes[i].obj);
            }
            return;
        }

        // 指定レベルの範囲が最上位は1：1にならないので参照レベルを変えながら取得。
        for(int lv = aLevel;lv <= m_splitLevel;lv++) {
            // At each finer level lv, the descendants form a run of 4^(lv - aLevel) orders,
            // starting at aMortonOrder shifted left two bits per level. E.g. with aLevel 3, order
            // 5 and L = 4, level 3 reads order 5 and level 4 reads orders 20 to 23.
            uint searchOrder = aMortonOrder << 2 * (lv - aLevel);

            uint count = 1u << 2 * (lv - aLevel);
            for(uint i = 0;i < count;i++) {
                // Offset of level lv in the flat array, plus the order.
                uint index = this.GetCellIndex(lv, searchOrder + i);
                var cell = m_cells[index];
                if(null == cell)
                    continue;
                var node = cell.beginNode;
                while(null != node) {
                    aList.Add(node.obj);
                    node = node.next;
                }
            }
        }
    }

    /// <summary>
    /// ２Ｄ座標からモートン順序（32bitに圧縮したインターリーブコード）に変換
    /// </summary>
    private uint PositionToMortonOrder(Vector2 aPos) {
        // Clamping to the start of the last cell keeps positions outside the area in the border
        // cells, so ux and uy stay within 0 to 2^(L-1) - 1.
        float x = Mathf.Clamp(aPos.x, m_upleftCorner.x, m_upleftCorner.x + m_size.x - m_unitSize.x);
        float y = Mathf.Clamp(aPos.y, m_upleftCorner.y, m_upleftCorner.y + m_size.y - m_unitSize.y);

        // Truncation picks the finest column; e.g. with corner -100 and unit 25, x = -30 gives 70
        // / 25 = 2.8, truncated to 2.
        uint ux = (uint)((x - m_upleftCorner.x) / m_unitSize.x);
        uint uy = (uint)((y - m_upleftCorner.y) / m_unitSize.y);

        // インターリーブビットへ変換
        return BitSeparate32(ux & 0x0000ffff) | (BitSeparate32(uy & 0x0000ffff) << 1);
    }

    /// <summary>
    /// 16ビット整数を32ビット間隔に配置しなおす
    /// </summary>
    private uint BitSeparate32(uint n) {

        // Spreads the 16 low bits out to the even positions in four mask steps; e.g. 3 (binary 11)
        // becomes 5 (binary 101), so x = 3 and y = 1 interleave to 5 | 2 = 7.
        n = (n | (n << 8)) & 0x00ff00ff;
        n = (n | (n << 4)) & 0x0f0f0f0f;
        n = (n | (n << 2)) & 0x33333333;

        return (n | (n << 1)) & 0x55555555;
    }

    /// <summary>
    /// 指定された階層順序のセル番号を求める
    /// </summary>
    private uint GetCellIndex(int aLevel , uint aOrder) {
        // (4^(aLevel-1) - 1) / 3 counts the cells of all coarser levels; e.g. level 3 starts at
        // (16 - 1) / 3 = 5, after 1 root cell and 4 level-2 cells.
        return (uint)((m_cellCountPerLevels[aLevel - 1] - 1) / 3 + aOrder);
    }

    private void Start() {
        // The serialized center's x and z become the 2D center.
        this.Init(m_splitLevelKari, new Vector2(m_centerKari.x, m_centerKari.z), m_areaSizeKari);
    }
    private void Update() {
        // Refiles moved dynamic objects once per frame.
        this.UpdateDynamicObject();
    }

    /// <summary>
    /// 動的に移動した場合の更新。GC用と共有化
    /// </summary>
    private void UpdateDynamicObject() {
        // Walks by index so that removals can adjust i and max in place.
        for(int i = 0, max = m_dynamicNodes.Count; i < max;i++) {
            var node = m_dynamicNodes[i];
            
            // 破棄してたらUnregistNodeする
            if(null == node.obj) {
                this.UnregistNode(node);
                m_dynamicNodeDic.Remove(node.obj);
                m_dynamicNodes.RemoveAt(i);
                // Stepping i and max back makes the next pass read the element that slid into slot
                // i.
                i--;
                max--;
                continue;
            }

            // 座標を取得
            var pos = node.obj.trans.position;

            // 座標から最下位領域のInterleave16コードを求める
            var order = PositionToMortonOrder(new Vector2(pos.x, pos.z));
            // Only a change of finest-level order moves the node, so moving within one cell costs
            // nothing.
            if(node.cell.mortonOrder != order) {
                this.UnregistNode(node);
                this.RegistNode(node, order);
            }
        }
    }
}
