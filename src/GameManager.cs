using UnityEngine;

/// <summary>
/// Starts a round and clears it away again when it ends.
/// </summary>
public class GameManager : MonoBehaviour
{
    [SerializeField] private ColorController _colorController;
    [SerializeField] private SquadSpawner _squadSpawner;
    [SerializeField] private ShipController _shipController;
    [SerializeField] private ShipShooting _shipShooting;
    [SerializeField] private PowerUpManager _powerUpManager;
    [SerializeField] private int _colorCount;
    [SerializeField] private float _squresSum;
    [SerializeField] private string _bulletName;

    public EGameState GameState { get; set; } = EGameState.Menu;

    public void StartGame()
    {
        PlayerInfo.Instance.Scores = 0;
        PlayerInfo.Instance.BlockCount = 0;

        _colorController.SelectNewColors(_colorCount);
        _colorController.SetVisibleState(true);

        _squadSpawner.SquresSum = _squresSum;
        _shipShooting.SpawnBullets(_bulletName);
        _squadSpawner.StartSpawn();

        GameState = EGameState.Game;
    }

    public void EndGame()
    {
        _squadSpawner.StopSpawn();
        _powerUpManager.Clear();
        _shipController.Reset();

        // Off before Clear, since firing takes from the bullet pool that Clear empties.
        _shipShooting.ShootEnable = false;
        _shipShooting.Clear();

        _colorController.SetVisibleState(false);
        GameState = EGameState.Menu;
    }
}
