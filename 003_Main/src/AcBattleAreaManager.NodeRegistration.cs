/// <summary>
/// Node registration of the battle area tree.
/// </summary>
public partial class AcBattleAreaManager
{
    /// <summary>
    /// Links the node into the bottom-level cell of aMortonOrder, creating the cell when that
    /// slot is empty.
    /// </summary>
    protected void RegistNode(AcAreaNode<AcBattleObject> aNode, uint aMortonOrder) {
        uint index = this.GetCellIndex(m_splitLevel, aMortonOrder);
        var cell = m_cells[index];
        if(null == cell) {
            cell = new AcAreaCell<AcBattleObject>()
            {
                splitLevel = m_splitLevel,
                mortonOrder = aMortonOrder,
            };
            m_cells[index] = cell;
        }
        cell.AddNode(aNode);
    }
}
