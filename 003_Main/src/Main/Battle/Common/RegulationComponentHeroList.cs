/*
 * A list panel that binds hero items to hero cells and adds no behaviour of its own.
 */
using UnityEngine;
using Main.Common;

namespace Main.Battle.Common
{
    public class RegulationComponentHeroList : NomalListPanel<RegulationComponentHeroListComponent, RegulationComponentHeroItem>
    {
        
    }
}
