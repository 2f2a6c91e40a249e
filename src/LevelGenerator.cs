using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class LevelGenerator : MonoBehaviour
{
    public LevelSettings levelSettings;
    public PainterSettings painterSettings;
    public List<AnimationData> levelAnimationData;

    public List<BackgroundSettings> backgrounds = new List<BackgroundSettings>() { };
    public int pathLengthMin = 12;
    public int pathLengthMax = 15;
    public int chanceToChangeDirection = 20;

    public int levelsGenerate = 1;
    public bool destroyOld = false;
    public bool saveToPrefab = true;

    public string levelsPath = "Assets/App/Resources/TestLevels/";

    public Level currentLevel = null;
    public static LevelGenerator Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }


    public void GenerateLevel()
    {
        if (destroyOld)
        {
            RemoveLevel();
        }

        GameObject gO = new GameObject("New Random Level");
        Level level = gO.AddComponent<Level>();
        this.currentLevel = level;

        levelSettings.backgroundSettings = backgrounds[Random.Range(0, backgrounds.Count)];

        level.Initialize(levelSettings);
        level.CreateCells();
        CreateBorders(level);
        GenerateBasePath();
        FixNonAviliablePath();

        level.SetWallCellsVisible(false);

        CreatePaint();
        level.SerializeCells();

        CreateAnimations();
    }

    public void RemoveLevel()
    {
        if (currentLevel != null)
        {
            if (Application.isPlaying)
                Destroy(currentLevel.gameObject);
            else
                DestroyImmediate(currentLevel.gameObject);
        }
    }



    private void CombineLevelMesh(Level level)
    {
        GameObject gO = level.gameObject;
        MeshFilter filter = gO.AddComponent<MeshFilter>();
        MeshRenderer renderer = gO.AddComponent<MeshRenderer>();

        MeshFilter[] filters = gO.GetComponentsInChildren<MeshFilter>();
        CombineInstance[] combine = new CombineInstance[filters.Length];

        for (int i = 0; i < filters.Length; i++)
        {
            if (filters[i].gameObject.activeInHierarchy && filters[i].gameObject != gO)
            {
                MeshRenderer rend_c = filters[i].gameObject.GetComponent<MeshRenderer>();

                if (rend_c != null && rend_c.enabled)
                {
                    combine[i].mesh = filters[i].sharedMesh;
                    combine[i].transform = filters[i].transform.localToWorldMatrix;

                    rend_c.enabled = false;

                    Collider collider = filters[i].gameObject.GetComponent<Collider>();
                    if (collider && !collider.isTrigger)
                    {
                        collider.enabled = false;
                    }
                }
            }
        }


        filter.sharedMesh = new Mesh();
        filter.sharedMesh.CombineMeshes(combine);
        renderer.material = levelSettings.cellMaterial;

        MeshCollider meshCollider = gO.AddComponent<MeshCollider>();
        meshCollider.isTrigger = false;
        gO.SetActive(true);


        SerializeMesh serializeMesh = gO.GetComponent<SerializeMesh>();
        if (!serializeMesh)
        {
            serializeMesh = gO.AddComponent<SerializeMesh>();
        }
        serializeMesh.Serialize();
    }

    private void CreateBorders(Level level)
    {
        for (int x = 0; x < level.cells.GetLength(0); x++)
        {
            for (int y = 0; y < level.cells.GetLength(1); y++)
            {
                Vector2Int cellPos = new Vector2Int(x, y);
                if (level.isBorder(cellPos))
                {
                    level.CreateWall(cellPos);
                }
            }
        }
    }

    private void GenerateBasePath()
    {
        bool horizontalStartPoint = Random.Range(0, 2) > 0;
        Vector2Int startPos = Vector2Int.zero;


        if (horizontalStartPoint)
        {
            startPos.x = Random.Range(0, 2) > 0 ? currentLevel.cells.GetLength(0) - 2 : 1;
            startPos.y = Random.Range(1, currentLevel.cells.GetLength(1) - 1);
        }
        else
        {
            startPos.y = Random.Range(0, 2) > 0 ? currentLevel.cells.GetLength(1) - 2 : 1;
            startPos.x = Random.Range(1, currentLevel.cells.GetLength(0) - 1);
        }


        currentLevel.cells[startPos.x, startPos.y].AddModificator<CellModificator>("StartPoint");

        Cell currentPathPoint = currentLevel.GetCell(startPos);
        currentPathPoint.AddModificator(CreatePathPoint());

        Vector2Int currentPos = startPos;
        Vector2Int lastDirection = GetPathRandomDirection(currentPos);
        int pathLength = Random.Range(pathLengthMin, pathLengthMax + 1);
        int restPathLength = pathLength;

        LineRenderer lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.positionCount = pathLength;

        while (restPathLength > 0)
        {
            int attempts = 1000;
            bool changed = false;
            Cell nextCell = currentLevel.GetCell(currentPos + lastDirection);
            while (attempts > 0 && (currentLevel.isBorder(nextCell.mapPosition) || nextCell.GetModificator("Wall")))
            {
                lastDirection = GetPathRandomDirection(currentPos);
                nextCell = currentLevel.GetCell(currentPos + lastDirection);
                changed = true;
                attempts--;
            }

            if (attempts > 0)
            {
                currentPos += lastDirection;

                // добавляем путь
                currentPathPoint = currentLevel.GetCell(currentPos);
                nextCell = currentLevel.GetCell(currentPos + lastDirection);

                lineRenderer.SetPosition(pathLength - restPathLength, currentPathPoint.transform.position + transform.up);

                if (!currentPathPoint.GetModificator("PathPoint"))
                {
                    currentPathPoint.AddModificator(CreatePathPoint());
                }

                // создаём стену над линией
                if (!changed && Random.Range(0, 100) <= chanceToChangeDirection)
                {
                    Vector2Int direction = lastDirection;
                    while (direction == lastDirection)
                    {
                        direction = GetPathRandomDirection(currentPos);
                    }

                    if (nextCell != null)
                    {
                        if (!currentLevel.isBorder(nextCell.mapPosition) &&
                        !nextCell.GetModificator("PathPoint") && !nextCell.GetModificator("Wall"))
                        {
                            currentLevel.CreateWall(nextCell.mapPosition);
                        }
                    }

                    lastDirection = direction;
                }

                restPathLength--;
            }
            else
            {
                Debug.Log($"путь проложен на длину {pathLength - restPathLength} из {pathLength}");
                lineRenderer.positionCount = pathLength - restPathLength;
                restPathLength = 0;
            }
        }

        foreach (Cell cell in currentLevel.cells)
        {
            if (!currentLevel.isBorder(cell.mapPosition) && !cell.GetModificator("StartPoint") &&
                        !cell.GetModificator("PathPoint") && !cell.GetModificator("Wall"))
            {
                currentLevel.CreateWall(cell.mapPosition);
            }
        }
    }

    private void FixNonAviliablePath()
    {
        foreach (Cell cell in currentLevel.cells)
        {
            if (cell.GetModificator("PathPoint"))
            {
                bool va = currentLevel.isAviliablePathCell(cell, out List<Cell> avList);

                if (!va && avList.Count > 0)
                {
                    Cell mc = avList[Random.Range(0, avList.Count)];
                    if (!mc.GetModificator<CellStopper>())
                    {
                        if (levelSettings.stopperPrefab == null)
                        {
                            mc.AddModificator<CellStopper>("Stopper");
                        }
                        else
                        {
                            mc.AddModificatorFromPrefab<CellStopper>(levelSettings.stopperPrefab);
                        }
                    }
                }
            }
        }
    }

    private void CreatePaint()
    {
        foreach (Cell cell in currentLevel.cells)
        {
            CellModificator wall = cell.GetModificator("Wall");
            if (!wall)
            {
                CellPainter painter = cell.AddModificator<CellPainter>("Paint");
                painter.settings = painterSettings;
                painter.Initialize();

                // должен быть коллайдер на каждой клетке пола
                // со стенной клеткой проблема было только на ранних версиях, сейчас коллайдер на стенах не мешает
                if (!cell.gameObject.GetComponent<MeshCollider>())
                {
                    cell.gameObject.AddComponent<MeshCollider>();
                }
            }
        }

        List<Color> colors = painterSettings.colors;
        Color color = colors[Random.Range(0, colors.Count)];
        currentLevel.paintColor = color;
    }

    private Vector2Int GetPathRandomDirection(Vector2Int currentPos)
    {
        List<Vector2Int> res = new List<Vector2Int>() { };

        foreach (Vector2Int direction in Level.directions)
        {
            Cell forward = currentLevel.GetNearbyCell(currentPos, direction);


            if (forward != null && !currentLevel.isBorder(forward.mapPosition))
            {
                res.Add(direction);
            }
        }

        return res[Random.Range(0, res.Count)];
    }

    private CellModificator CreatePathPoint()
    {
        GameObject gO = new GameObject("_pathPoint");
        CellModificator p = gO.AddComponent<CellModificator>();
        p.Name = "PathPoint";
        return p;
    }

    private void CreateAnimations()
    {
        AnimationHandler animationHandler = currentLevel.gameObject.AddComponent<AnimationHandler>();
        animationHandler.dataList = levelAnimationData;
    }
}
