using UnityEngine;

/// <summary>
/// A named part of a cell (a wall, a path point, paint, a stopper); it finds its Cell up the
/// hierarchy.
/// </summary>
public class CellModificator : MonoBehaviour
{
    public string Name;
    private Cell _cell;

    public virtual void Initialize()
    {
        _cell = GetComponentInParent<Cell>();
    }

    public Cell GetCell()
    {
        return _cell;
    }

    public virtual void OnPlayerStepToCell(Player player)
    {
    }
}
