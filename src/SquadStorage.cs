/*
 * Pools 50 block instances and moves the live ones down every frame. PopSquad takes the first
 * pooled block and records it as spawned. PushSquad and Clear deactivate blocks and return them to
 * the pool without duplicates. Update lowers every spawned block by its own speed and recycles
 * those below the screen bottom or already deactivated. When an enabled block reaches the end
 * line, it asks the menu to end the game. GetCurrentSquads returns the live list itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class SquadStorage : MonoBehaviour
{
    [SerializeField] private SquadController _squad;
    [SerializeField] private Transform _endLine;
    [SerializeField] private GameManager _gameManager;
    [SerializeField] private MainMenu _mainMenu;

    private List<SquadController> _pool;
    private List<SquadController> _forClear;
    private List<SquadController> _spawned;
    private float _minY;

    private void Awake()
    {
        _pool = new List<SquadController>();
        _forClear = new List<SquadController>();
        _spawned = new List<SquadController>();
        for (var i = 0; i < 50; i++)
        {
            var squad = Instantiate(_squad);
            squad.gameObject.SetActive(false);
            _pool.Add(squad);
        }

        Vector3 posInWorld = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
        _minY = posInWorld.y;
    }

    public SquadController PopSquad()
    {
        // Takes from the front of the pool without activating the block; the caller activates it.
        var squad = _pool[0];
        _spawned.Add(squad);
        _pool.RemoveAt(0);
        return squad;
    }

    public void PushSquad(SquadController squadController)
    {
        squadController.gameObject.SetActive(false);
        if (_spawned.Contains(squadController))
        {
            _spawned.Remove(squadController);
        }

        if (!_pool.Contains(squadController))
        {
            _pool.Add(squadController);
        }
    }

    public void Clear()
    {
        foreach (var squad in _spawned)
        {
            squad.gameObject.SetActive(false);
            if (!_pool.Contains(squad))
            {
                _pool.Add(squad);
            }
        }

        _spawned.Clear();
    }

    private void Update()
    {
        if (_spawned.Count > 0)
        {
            _forClear.Clear();
            foreach (var squad in _spawned)
            {
                squad.transform.position += -Vector3.up * squad.SquadSpeed * Time.deltaTime;
                // Only an enabled block counts, so exploded blocks falling past the line do not
                // end the game.
                if (squad.transform.position.y <= _endLine.position.y &&
                    squad.Enabled && _gameManager.GameState != EGameState.Lose)
                {
                    _mainMenu.StartGameEnd();
                    // The break leaves the remaining blocks unmoved for this frame and skips the
                    // recycle check for this one.
                    break;
                }
                
                if (squad.transform.position.y < _minY || squad.gameObject.activeSelf == false)
                {
                    squad.gameObject.SetActive(false);
                    _forClear.Add(squad);
                }
            }

            // Removal is deferred to here because _spawned cannot change while the foreach is
            // enumerating it.
            foreach (var squad in _forClear)
            {
                _spawned.Remove(squad);
                _pool.Add(squad);
            }
        }
    }

    public IEnumerable<SquadController> GetCurrentSquads()
    {
        return _spawned;
    }
}
