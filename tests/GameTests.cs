/*
 * Checks the game scripts with xunit, with every object kept in memory: level generation, slide
 * reachability, decal painting, removal and recolouring, the stopper, child material updates, the
 * keeper of instances between scenes and the Facebook manager. Generator sets up the same
 * inspector values as the example, but on a 6 by 5 grid with two paint colours. PaintedCell
 * generates such a level and paints the first cell that has a painter. Application.isPlaying is
 * put back in a finally block, and the Facebook activation count is compared against the value
 * read at the start.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;
using Place = CellPainter.DecalPlace;
using Side = CellPainter.DecalPlaceSide;

// The engine stand-in keeps the scene in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    private static readonly Color red = new Color(1, 0, 0);

    // The scene an inspector would hold, on a small grid.
    private static LevelGenerator Generator()
    {
        GameObject gO = new GameObject("LevelGenerator");
        gO.AddComponent<LineRenderer>();
        LevelGenerator generator = gO.AddComponent<LevelGenerator>();
        // On this grid the border ring leaves a 4 by 3 interior.
        generator.levelSettings = new LevelSettings { width = 6, height = 5, cellMaterial = new Material() };
        generator.painterSettings = new PainterSettings
        {
            decalsData =
            {
                new DecalData(Place.Floor) { textures = { new Texture(), new Texture() } },
                new DecalData(Place.Side) { textures = { new Texture() } },
            },
            material = new Material(),
            colors = { red, new Color(0, 0, 1) },
        };
        generator.levelAnimationData = new List<AnimationData>();
        generator.backgrounds.Add(new BackgroundSettings());
        return generator;
    }

    private static CellPainter PaintedCell()
    {
        LevelGenerator generator = Generator();
        generator.GenerateLevel();
        // Cells are scanned x by x; walls carry no painter, so the first painted cell is an
        // interior one.
        CellPainter painter = generator.currentLevel.cells.Cast<Cell>().Select(i => i.GetModificator<CellPainter>()).First(i => i != null);
        painter.Paint();
        return painter;
    }

    private static void AssertNear(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 4);
        Assert.Equal(expected.y, actual.y, 4);
        Assert.Equal(expected.z, actual.z, 4);
    }

    [Fact]
    public void GenerateLevelBuildsABorderedPaintableMazeAndReplacesTheOldOne()
    {
        LevelGenerator generator = Generator();
        // With destroyOld each generation destroys the previous level, so the old reference
        // converts to false; on the first pass previous is simply null.
        generator.destroyOld = true;
        Level previous = null;
        // Several levels, as the start point is random.
        for (int i = 0; i < 10; i++)
        {
            generator.GenerateLevel();
            Level level = generator.currentLevel;
            Assert.False(previous);
            previous = level;

            Cell start = level.cells.Cast<Cell>().Single(c => c.GetModificator("StartPoint"));
            Assert.False(level.isBorder(start.mapPosition));
            foreach (Cell cell in level.cells)
            {
                bool wall = cell.GetModificator("Wall");
                // Border cells must be walls; an interior cell is either a wall or a path point,
                // never both or neither.
                Assert.True(level.isBorder(cell.mapPosition) ? wall : wall != (bool)cell.GetModificator("PathPoint"));
                Assert.Equal(!wall, cell.GetComponent<MeshRenderer>().enabled);
                CellPainter painter = cell.GetModificator<CellPainter>();
                Assert.Equal(wall, painter == null);
                if (!wall)
                {
                    Assert.Same(generator.painterSettings, painter.settings);
                    Assert.Equal(level.paintColor, painter.decalColor);
                }
            }
            Assert.Contains(level.paintColor, generator.painterSettings.colors);
            // The LineRenderer's point count must fall within the generator's path length bounds,
            // both ends included.
            Assert.InRange(generator.GetComponent<LineRenderer>().positionCount, generator.pathLengthMin, generator.pathLengthMax);
            Assert.Same(generator.levelAnimationData, level.GetComponent<AnimationHandler>().dataList);
        }
    }

    [Fact]
    public void ACellBesideTheSlideIsReachedOnlyThroughAStopper()
    {
        Level level = new GameObject().AddComponent<Level>();
        level.Initialize(new LevelSettings { width = 5, height = 5 });
        level.CreateCells();
        level.cells[1, 1].AddModificator<CellModificator>("StartPoint");
        foreach (Cell cell in new[] { level.cells[1, 1], level.cells[2, 1], level.cells[3, 1], level.cells[2, 2] })
            cell.AddModificator<CellModificator>("PathPoint");

        // The player slides from (1, 1) to (3, 1) and passes (2, 2) by.
        Assert.False(level.isAviliablePathCell(level.cells[2, 2], out List<Cell> avList));
        // The neighbours of (2, 2) are taken left, up, right, down: (1, 2), (2, 3), (3, 2), (2,
        // 1); only (2, 1), on the slide, was reached.
        Assert.Equal(new[] { level.cells[2, 1] }, avList);

        // A stopper on (2, 1) halts the rightward slide there; sliding up from (2, 1) then enters
        // (2, 2) and stops because (2, 3) is no path point.
        avList[0].AddModificator<CellStopper>("Stopper");
        Assert.True(level.isAviliablePathCell(level.cells[2, 2], out _));
    }

    [Fact]
    public void PaintPutsFiveDecalsOnTheCellOnce()
    {
        CellPainter painter = PaintedCell();
        painter.Paint();

        Transform cell = painter.GetCell().transform;
        Assert.Equal(5, cell.GetComponentsInChildren<Decal>().Length);
        // Decals come in this order: floor centre, then the four sides front, back, left, right.
        Assert.Equal(new[] { (Place.Floor, Side.Centr), (Place.Side, Side.Front), (Place.Side, Side.Back), (Place.Side, Side.Left), (Place.Side, Side.Right) },
            painter.decals.Select(i => (i.place, i.placeSide)));
        foreach (Decal decal in painter.decals)
        {
            Assert.Same(cell, decal.transform.parent);
            AssertNear(painter.GetDecalLocalPosition(cell, decal.place, decal.placeSide), decal.transform.localPosition);
            Assert.Equal(painter.GetDecalAngles(decal.place, decal.placeSide), decal.transform.eulerAngles);
            Assert.Contains(decal.texture, painter.settings.decalsData.Single(i => i.decalPlace == decal.place).textures);
            // Reading material gives the decal renderer its own copy, which keeps the colour that
            // was set.
            Assert.Equal(painter.decalColor, decal.meshRenderer.material.color);
            Assert.Null(decal.GetComponent<BoxCollider>());
        }
    }

    [Fact]
    public void RemovalTakesOnlyItsDecalsAndUpdateRecolours()
    {
        CellPainter painter = PaintedCell();
        // The reference is kept so its destruction can be seen through the bool conversion.
        Decal left = painter.GetDecal(Place.Side, Side.Left);

        painter.RemoveDecals(Place.Side, Side.Left);
        Assert.False(left);
        Assert.Equal(4, painter.decals.Count);
        // The second removal of the front decal finds nothing and changes nothing, so the count
        // drops from 4 to 3 only.
        painter.RemoveDecal(Place.Side, Side.Front);
        painter.RemoveDecal(Place.Side, Side.Front);
        Assert.Equal(3, painter.decals.Count);
        Assert.Null(painter.GetDecal(Place.Side, Side.Front));

        painter.decalColor = new Color(0, 1, 0);
        painter.UpdateDecals();
        Assert.All(painter.decals, i => Assert.Equal(painter.decalColor, i.meshRenderer.material.color));

        painter.Clean();
        Assert.True(painter.isCleaned);
        Assert.Empty(painter.decals);
        Assert.Empty(painter.GetCell().GetComponentsInChildren<Decal>());
    }

    [Fact]
    public void DecalsAboveTheFloorAndInEditMode()
    {
        CellPainter painter = PaintedCell();
        Transform cell = painter.GetCell().transform;
        AssertNear(new Vector3(-0.51f, 1.02f, 0), painter.GetDecalLocalPosition(cell, Place.NearWall, Side.Left));
        AssertNear(new Vector3(0, 1.53f, 0), painter.GetDecalLocalPosition(cell, Place.NearRoof, Side.Centr));
        // Only Floor and Side have decal data in Generator, so NearRoof has no texture data to
        // pick from.
        Assert.Null(painter.GetRandomDecalTexData(Place.NearRoof));

        // In edit mode Paint replaces the old decals with untextured ones in the current colour;
        // the flag is restored in finally so later tests run in play mode.
        Application.isPlaying = false;
        try
        {
            Decal old = painter.decals[0];
            painter.decalColor = red;
            painter.Paint();
            Assert.False(old);
            Assert.All(painter.decals, i => Assert.Null(i.texture));
            Assert.All(painter.decals, i => Assert.Equal(red, i.meshRenderer.material.color));
        }
        finally
        {
            Application.isPlaying = true;
        }
    }

    [Fact]
    public void StopperKeepsOneEffectAndHaltsThePlayerOnItsCell()
    {
        GameObject prefab = new GameObject("Stopper_fx");
        prefab.AddComponent<ParticleSystem>();
        FXContainer container = new GameObject().AddComponent<FXContainer>();
        container.prefabs.Add(prefab);
        Cell cell = GameObject.CreatePrimitive(PrimitiveType.Cube).AddComponent<Cell>();
        cell.transform.position = new Vector3(2, 0, 3);

        CellStopper stopper = cell.AddModificator<CellStopper>("Stopper");
        // Adding a stopper puts exactly one copy of the registered Stopper_fx prefab under it, and
        // RespawnFX must not leave a second one.
        Assert.Equal("Stopper_fx", Assert.Single(stopper.GetComponentsInChildren<ParticleSystem>()).gameObject.name);
        stopper.RespawnFX();
        // Half the stopper's height down, 0.01 up.
        AssertNear(new Vector3(0, -0.49f, 0), Assert.Single(stopper.GetComponentsInChildren<ParticleSystem>()).transform.localPosition);

        Player player = new GameObject("Player").AddComponent<Player>();
        player.moveDirection = new Vector2Int(1, 0);
        // Stepping onto the stopper zeroes the move direction and sets the player on top of the
        // cell: (2, 0, 3) plus (1 + 1) / 2 up gives (2, 1, 3).
        stopper.OnPlayerStepToCell(player);
        Assert.Equal(Vector2Int.zero, player.moveDirection);
        Assert.Equal(new Vector3(2, 1, 3), player.transform.position);

        // Destroying the container runs its OnDestroy, which clears FXContainer.Instance, so a new
        // stopper finds no prefab and spawns no effect.
        Object.Destroy(container.gameObject);
        Assert.Empty(cell.AddModificator<CellStopper>("Stopper").GetComponentsInChildren<ParticleSystem>());
    }

    [Fact]
    public void MaterialUpdaterSetsItsOwnSubtreeOnly()
    {
        Material material = new Material { name = "Updated" };
        GameObject root = GameObject.CreatePrimitive(PrimitiveType.Cube);
        ChildsMaterialUpdater updater = root.AddComponent<ChildsMaterialUpdater>();
        GameObject child = GameObject.CreatePrimitive(PrimitiveType.Cube);
        child.transform.SetParent(root.transform);
        GameObject nested = GameObject.CreatePrimitive(PrimitiveType.Cube);
        nested.transform.SetParent(root.transform);
        nested.AddComponent<ChildsMaterialUpdater>();
        string Name(GameObject gO) => gO.GetComponent<Renderer>().material?.name;

        updater.UpdateChilds();
        Assert.Null(Name(root));

        updater.material = material;
        // With includeThisObject false only child changes; root keeps its material, and nested,
        // which has its own updater, is skipped.
        updater.includeThisObject = false;
        updater.UpdateChilds();
        Assert.Equal(new[] { null, "Updated", null }, new[] { Name(root), Name(child), Name(nested) });

        updater.includeThisObject = true;
        updater.UpdateChilds();
        Assert.Equal("Updated", Name(root));

        updater.material = null;
        updater.setNullMaterial = true;
        updater.UpdateChilds();
        Assert.Null(root.GetComponent<Renderer>().material);
    }

    [Fact]
    public void DontDestroyOnLoadKeepsOnlyTheListedInstance()
    {
        Player kept = new GameObject().AddComponent<Player>();
        Player other = new GameObject().AddComponent<Player>();
        GameObject gO = new GameObject();
        // The object starts inactive so the keeper does not wake before its private instanceList
        // is set through reflection.
        gO.SetActive(false);
        DontDestroyOnLoad keeper = gO.AddComponent<DontDestroyOnLoad>();
        typeof(DontDestroyOnLoad).GetField("instanceList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(keeper, new List<MonoBehaviour> { kept });

        // Activation wakes the keeper: the listed Player survives, the other Player's object is
        // destroyed and the keeper's own object stays.
        gO.SetActive(true);
        Assert.True(kept.gameObject);
        Assert.False(other.gameObject);
        Assert.True(gO);
    }

    [Fact]
    public void FacebookManagerInitialisesOnceAndPausesWhileHidden()
    {
        // Activations are counted from the current value, as FB's counters are static and other
        // code may already have raised them; each manager adds one.
        int activations = FB.AppActivations;
        new GameObject().AddComponent<FacebookManager>();
        Assert.True(FB.IsInitialized);
        new GameObject().AddComponent<FacebookManager>();
        Assert.Equal(activations + 2, FB.AppActivations);

        // Hiding the game stops time with timeScale 0; showing it again puts timeScale back to 1.
        FB.HideUnityCallback(false);
        Assert.Equal(0, Time.timeScale);
        FB.HideUnityCallback(true);
        Assert.Equal(1, Time.timeScale);
    }
}
