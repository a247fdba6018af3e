using System.Collections.Generic;
using UnityEngine;

namespace battle
{
    // 攻撃パラメータ (the battle-namespace form that skills fill in)
    public class AttackParam
    {
        public AcBattleObject owner;
        public AcBattleObject sender;
        public Vector3 hit_pos;
        public int power;
        public ATK_ATTR attr;
        public List<float> param;
    }
}
