/*
 * Forwards each item to the component's own SetData, so the component's subclass decides how the
 * row is drawn.
 */
using Main.Common;

namespace Main.Windows
{
    // BattleRegulationConfirmComponent
    public class BattleRegulationConfirmPanel : PreInstantiatePanel<BattleRegulationConfirmComponent, BattleRegulationConfirmItem>
    {
        protected override void SetData(BattleRegulationConfirmComponent component, BattleRegulationConfirmItem item)
        {
            component.SetData(item);
        }
    }
}
