using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    [Fact]
    public void ARoundIsLostAtTheEndLineAndThePlayButtonStartsTheNext()
    {
        var scene = Scene.Load();
        scene.PlayButton.onClick.Invoke();
        Engine.PressKey(KeyCode.Alpha1);

        // The round gets up to 300 s (18000 frames) to reach Lose; RunUntil stops at the first
        // frame where it has, and a positive score shows points were made first.
        Assert.True(RunUntil(() => scene.GameManager.GameState == EGameState.Lose, 300f));
        Assert.True(PlayerInfo.Instance.Scores > 0);
        // Within 1.1 s (66 frames) of the loss the game is back in Menu, with the menu shown and
        // no squads left.
        Run(1.1f);
        Assert.Equal(EGameState.Menu, scene.GameManager.GameState);
        Assert.True(scene.Menu.activeSelf);
        Assert.Empty(scene.SquadStorage.GetCurrentSquads());

        // A new round resets the score to 0 at once, and squads appear within one frame.
        scene.PlayButton.onClick.Invoke();
        Assert.Equal(EGameState.Game, scene.GameManager.GameState);
        Assert.Equal(0, PlayerInfo.Instance.Scores);
        Run(1f / 60);
        Assert.NotEmpty(scene.SquadStorage.GetCurrentSquads());
    }

    [Fact]
    public void AColourIsChosenByClickAndByKey()
    {
        var scene = Scene.Load();
        // A key with no colour behind it, before the first round or past the colour count, does nothing.
        Engine.PressKey(KeyCode.Alpha1);
        Run(1f / 60);
        // With two colours, Alpha3 asks for a third that does not exist, so CurrentColor stays
        // white.
        scene.ColorController.SelectNewColors(2);
        Engine.PressKey(KeyCode.Alpha3);
        Run(1f / 60);
        Assert.Equal(Color.white, scene.ColorController.CurrentColor);
        scene.PlayButton.onClick.Invoke();
        var colors = scene.ColorController.GetColors();
        var changes = 0;
        scene.ColorController.OnChangeColor += _ => changes++;

        // The second click picks the colour already current, so OnChangeColor fires once; the
        // chosen button is drawn at alpha 1 and the others at 0.5.
        scene.ColorButtons[1].onClick.Invoke();
        scene.ColorButtons[1].onClick.Invoke();
        Assert.Equal(colors[1], scene.ColorController.CurrentColor);
        Assert.Equal(1, changes);
        Assert.Equal(new[] { 0.5f, 1f, 0.5f }, scene.ColorButtons.Select(b => b.image.color.a));

        // colors[2] exists after Play, so Alpha3 picks it and the change event fires a second
        // time.
        Engine.PressKey(KeyCode.Alpha3);
        Run(1f / 60);
        Assert.Equal(colors[2], scene.ColorController.CurrentColor);
        Assert.Equal(2, changes);
    }

    [Theory]
    [InlineData(EPowerUp.WhiteColor)]
    [InlineData(EPowerUp.FireRate)]
    public void APowerUpTakesEffectAtTheEndLineAndEndsAfterItsDuration(EPowerUp powerUp)
    {
        var scene = Scene.Load();
        // With _powerUpInfos holding only the tested power-up and _chance at 100, that power-up is
        // the one that drops.
        Engine.SetField(scene.PowerUpManager, "_powerUpInfos", new[]
        {
            new PowerUpInfo { PowerUpType = powerUp, PowerUpObject = new GameObject(powerUp.ToString()) }
        });
        Engine.SetField(scene.PowerUpManager, "_chance", 100f);
        scene.PlayButton.onClick.Invoke();
        bool InEffect() => powerUp == EPowerUp.WhiteColor
            ? scene.ShipShooting.WhiteColor
            : scene.ShipShooting.ShootingSpeed == 2 * PlayerInfo.Instance.FireRate;

        // Dropped after the 8 s cooldown, it falls from above the screen to the end line in 6 s.
        Run(13.9f);
        // Run(13.9f) is 834 frames; with the next steps this puts the start between 13.9 and 14.1
        // s and the end between 19.9 and 20.1 s.
        Assert.False(InEffect());
        Run(0.2f);
        Assert.True(InEffect());
        Run(5.8f);
        Assert.True(InEffect());
        Run(0.2f);
        Assert.False(InEffect());
        // After the effect ends, ShootingSpeed is back to exactly FireRate.
        Assert.Equal(PlayerInfo.Instance.FireRate, scene.ShipShooting.ShootingSpeed);
    }

    [Fact]
    public void ABlockTakesOnlyItsOwnColourOrWhiteAndExplodesAtZero()
    {
        var scene = Scene.Load();
        var red = new Color(1f, 0f, 0f);
        // Value 2 in red: blue leaves it at 2, white takes it to 1, red to 0, which disables it
        // and adds 2 to the score.
        var block = Block(scene, 0f, 0f, red, 2);
        var scores = PlayerInfo.Instance.Scores;

        Hit(scene, block, new Color(0f, 0f, 1f));
        Assert.Equal(2, block.Value);
        Hit(scene, block, Color.white);
        Assert.Equal(1, block.Value);
        Hit(scene, block, red);
        Assert.False(block.Enabled);
        Assert.Equal(scores + 2, PlayerInfo.Instance.Scores);
    }

    [Fact]
    public void AStarExplodesEveryLiveBlockAndScoresTheirValues()
    {
        var scene = Scene.Load();
        var red = new Color(1f, 0f, 0f);
        // Binds an Action to the spawner's ExlposiveAll by name, which Block then passes to Spawn.
        var exlposiveAll = (Action)Delegate.CreateDelegate(typeof(Action), scene.SquadSpawner, "ExlposiveAll");
        var others = new[] { Block(scene, -1.1f, 0f, red, 3), Block(scene, 1.1f, 0f, new Color(0f, 0f, 1f), 4) };
        var star = Block(scene, 0f, 0f, red, 1, exlposiveAll);
        var scores = PlayerInfo.Instance.Scores;

        // One red hit ends the star of value 1; the other blocks, the blue one included, go too,
        // for 1 + 3 + 4 points.
        Hit(scene, star, red);
        Assert.All(others.Append(star), b => Assert.False(b.Enabled));
        Assert.Equal(scores + 1 + 3 + 4, PlayerInfo.Instance.Scores);
    }

    [Fact]
    public void TheShipGoesUnderTheNearestLowestBlockOfItsColour()
    {
        var scene = Scene.Load();
        scene.PlayButton.onClick.Invoke();
        var colors = scene.ColorController.GetColors();
        // The colors[0] block at y 1.1 is higher and the one at (0, 0) has colors[1], leaving the
        // bottom-row colors[0] blocks at x -2.2 and 1.1; the one at 1.1 is expected.
        Block(scene, 0f, 1.1f, colors[0], 100);
        Block(scene, -2.2f, 0f, colors[0], 100);
        Block(scene, 0f, 0f, colors[1], 100);
        var target = Block(scene, 1.1f, 0f, colors[0], 100);

        Engine.PressKey(KeyCode.Alpha1);
        Run(1f);
        Assert.Equal(target.transform.position.x, scene.Ship.transform.position.x);
        Assert.True(target.Value < 100);
    }

    [Fact]
    public void ACustomizeInfoIndexFollowsItsSiblingPosition()
    {
        var parent = new GameObject("Skins").transform;
        var infos = Enumerable.Range(0, 3).Select(i =>
        {
            var skin = new GameObject("Skin" + i);
            skin.transform.SetParent(parent);
            return skin.AddComponent<CustomizeInfo>();
        }).ToList();

        // Unparenting the first skin moves the other two down to sibling positions 0 and 1, and
        // their Index follows.
        infos[0].transform.SetParent(null);
        Assert.Equal(new[] { 0, 1 }, new[] { infos[1].Index, infos[2].Index });
    }

    private static SquadController Block(Scene scene, float x, float y, Color color, int value, Action onDestroy = null)
    {
        var block = scene.SquadStorage.PopSquad();
        // The position is set before SetActive, so the squad is already in place when it
        // activates.
        block.transform.position = new Vector3(x, y);
        block.gameObject.SetActive(true);
        block.Spawn(value, 0f, onDestroy != null, onDestroy);
        block.SetColor(color);
        return block;
    }

    private static void Hit(Scene scene, SquadController block, Color color)
    {
        var bullet = UnityEngine.Object.Instantiate(scene.Bullet);
        bullet.color = color;
        bullet.transform.position = block.transform.position;
        Run(1f / 60);
    }

    private static void Run(float seconds)
    {
        // The frame count is seconds * 60 rounded: Run(0.2f) is 12 frames and Run(1.1f) is 66.
        for (var frame = 0; frame < Math.Round(seconds * 60); frame++)
        {
            Engine.Frame(1f / 60);
        }
    }

    private static bool RunUntil(Func<bool> done, float seconds)
    {
        // done is checked before each frame and once more after the loop, so false means time ran
        // out, and a goal already met runs no frame.
        for (var frame = 0; frame < seconds * 60 && !done(); frame++)
        {
            Engine.Frame(1f / 60);
        }

        return done();
    }
}
