using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Level : MonoBehaviour
{
    public static readonly Vector2Int[] directions = new Vector2Int[]
    {
        new Vector2Int(-1, 0),
        new Vector2Int(0, 1),
        new Vector2Int(1, 0),
        new Vector2Int(0, -1),
    };

    public LevelSettings settings;
    public Cell[,] cells;
    [SerializeField] private List<Cell> serializedCells = new List<Cell>();
    [SerializeField] private Color _paintColor;

    /// <summary>
    /// Setting it gives every painter of the level that colour.
    /// </summary>
    public Color paintColor
    {
        get { return _paintColor; }
        set
        {
            _paintColor = value;
            foreach (CellPainter painter in GetComponentsInChildren<CellPainter>())
            {
                painter.decalColor = value;
            }
        }
    }

    public void Initialize(LevelSettings settings)
    {
        this.settings = settings;
    }

    public void CreateCells()
    {
        cells = new Cell[settings.width, settings.height];
        for (int x = 0; x < settings.width; x++)
        {
            for (int y = 0; y < settings.height; y++)
            {
                GameObject gO = GameObject.CreatePrimitive(PrimitiveType.Cube);
                gO.name = $"Cell {x} {y}";
                gO.transform.SetParent(transform);
                gO.transform.localPosition = new Vector3(x, 0, y);
                gO.GetComponent<MeshRenderer>().material = settings.cellMaterial;

                Cell cell = gO.AddComponent<Cell>();
                cell.mapPosition = new Vector2Int(x, y);
                cells[x, y] = cell;
            }
        }
    }

    public Cell GetCell(Vector2Int position)
    {
        if (position.x < 0 || position.y < 0 || position.x >= cells.GetLength(0) || position.y >= cells.GetLength(1))
            return null;
        return cells[position.x, position.y];
    }

    public Cell GetNearbyCell(Vector2Int position, Vector2Int direction)
    {
        return GetCell(position + direction);
    }

    public bool isBorder(Vector2Int position)
    {
        return position.x == 0 || position.y == 0 ||
            position.x == cells.GetLength(0) - 1 || position.y == cells.GetLength(1) - 1;
    }

    public void CreateWall(Vector2Int position)
    {
        GetCell(position).AddModificator<CellModificator>("Wall");
    }

    public void SetWallCellsVisible(bool visible)
    {
        foreach (Cell cell in cells)
        {
            if (cell.GetModificator("Wall"))
            {
                cell.GetComponent<MeshRenderer>().enabled = visible;
            }
        }
    }

    /// <summary>
    /// Unity keeps no 2D array, so the grid is kept as a flat list, x by x.
    /// </summary>
    public void SerializeCells()
    {
        serializedCells = cells.Cast<Cell>().ToList();
    }

    /// <summary>
    /// The player slides from the start point in a straight line over path points until the next
    /// cell is no path point, or halts on a stopper; from each cell where it halts it slides in all
    /// four directions. Answers whether the player passes or halts on the cell; avList holds the
    /// cell's neighbours that the player reaches.
    /// </summary>
    public bool isAviliablePathCell(Cell cell, out List<Cell> avList)
    {
        var reached = new HashSet<Cell>();
        var halted = new HashSet<Cell>();
        var halts = new Queue<Cell>(cells.Cast<Cell>().Where(i => i.GetModificator("StartPoint")));

        while (halts.Count > 0)
        {
            Cell halt = halts.Dequeue();
            if (!halted.Add(halt))
                continue;
            reached.Add(halt);

            foreach (Vector2Int direction in directions)
            {
                Cell current = halt;
                Cell next = GetNearbyCell(current.mapPosition, direction);
                while (next != null && next.GetModificator("PathPoint"))
                {
                    current = next;
                    reached.Add(current);
                    if (current.GetModificator<CellStopper>())
                        break;
                    next = GetNearbyCell(current.mapPosition, direction);
                }
                halts.Enqueue(current);
            }
        }

        avList = directions.Select(i => GetNearbyCell(cell.mapPosition, i)).Where(reached.Contains).ToList();
        return reached.Contains(cell);
    }
}
