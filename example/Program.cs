using System;
using PluginWrappers.IAPs.UnityIAP;
using UnityEngine;

// The host's part: loads the scene, tells it once that focus returned, asks the purchases what they answer
// unpaid, then plays two rounds at 60 frames a second while a stand-in player presses 1, 2 and 3 in turn,
// once a second. The menu's play button starts each round.
const int framesPerSecond = 60;
var scene = Scene.Load();
Engine.Focus(true);

var purchases = UnityIAPSingletone.Instance;
purchases.Purchase("premium.noads", purchased => Console.WriteLine($"purchase premium.noads: {purchased}"));
purchases.GetPrice("premium.noads", (priced, price) => Console.WriteLine($"price of premium.noads: {priced}"));
purchases.Restore(restored => Console.WriteLine($"restore: {restored}"));

scene.PlayButton.onClick.Invoke();
var keys = new[] { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3 };
var player = PlayerInfo.Instance;
var rounds = 0;
for (var frame = 1; rounds < 2 || scene.GameManager.GameState != EGameState.Menu; frame++)
{
    var second = frame / framesPerSecond;
    var newSecond = frame % framesPerSecond == 0;
    if (newSecond)
    {
        Engine.PressKey(keys[second % keys.Length]);
    }

    var state = scene.GameManager.GameState;
    Engine.Frame(1f / framesPerSecond);
    if (state != EGameState.Lose && scene.GameManager.GameState == EGameState.Lose)
    {
        rounds++;
        Console.WriteLine($"lost at t={second}s: score {player.Scores}, blocks {player.BlockCount}");
    }
    else if (state == EGameState.Lose && scene.GameManager.GameState == EGameState.Menu && rounds < 2)
    {
        scene.PlayButton.onClick.Invoke();
    }

    if (newSecond)
    {
        Console.WriteLine($"t={second}s state={scene.GameManager.GameState} score={player.Scores} " +
            $"blocks={player.BlockCount} white={scene.ShipShooting.WhiteColor} rate={scene.ShipShooting.ShootingSpeed}");
    }
}
