// Plays Unity's part: builds the scene with the values an inspector would hold, presses the
// generator's Generate button and prints the level, one character a cell.
using System;
using System.Collections.Generic;
using UnityEngine;

// The stopper finds its effect through FXContainer by the name Stopper_fx, so the prefab must be
// registered under that name before generation.
GameObject stopperFX = new GameObject("Stopper_fx");
stopperFX.AddComponent<ParticleSystem>();
new GameObject("FXContainer").AddComponent<FXContainer>().prefabs.Add(stopperFX);
new GameObject("FacebookManager").AddComponent<FacebookManager>();

GameObject generatorObject = new GameObject("LevelGenerator");
// After generation this LineRenderer's positionCount lies between pathLengthMin and pathLengthMax.
generatorObject.AddComponent<LineRenderer>();
LevelGenerator generator = generatorObject.AddComponent<LevelGenerator>();
generator.levelSettings = new LevelSettings { cellMaterial = new Material { name = "Cell" } };
// The level's paintColor is one of these colours; floor decals take one of two textures, side
// decals the single one.
generator.painterSettings = new PainterSettings
{
    decalsData =
    {
        new DecalData(CellPainter.DecalPlace.Floor) { textures = { new Texture { name = "Splash" }, new Texture { name = "Drops" } } },
        new DecalData(CellPainter.DecalPlace.Side) { textures = { new Texture { name = "Streaks" } } },
    },
    material = new Material { name = "Decal" },
    decalThickness = 0.01f,
    colors = { new Color(1, 0.3f, 0.3f), new Color(0.3f, 0.6f, 1), new Color(1, 0.8f, 0.2f) },
};
// The generator hands this same list to the level's AnimationHandler.
generator.levelAnimationData = new List<AnimationData>();
generator.backgrounds.Add(new BackgroundSettings());

generator.GenerateLevel();

Level level = generator.currentLevel;
Console.WriteLine("S start point, o stopper, # wall, . path");
// y counts down so the top row prints first; on the default 8 by 8 grid that is eight lines of
// eight characters.
for (int y = level.cells.GetLength(1) - 1; y >= 0; y--)
{
    string row = "";
    for (int x = 0; x < level.cells.GetLength(0); x++)
    {
        Cell cell = level.cells[x, y];
        row += cell.GetModificator("StartPoint") ? 'S' : cell.GetModificator<CellStopper>() ? 'o' : cell.GetModificator("Wall") ? '#' : '.';
    }
    Console.WriteLine(row);
}
Console.WriteLine($"paint colour: {level.paintColor}");
