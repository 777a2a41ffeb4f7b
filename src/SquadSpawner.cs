/*
 * Spawns rows of blocks at a fixed interval while a game is in progress. StartSpawn zeroes the
 * timer so the first row appears on the next Update. StopSpawn halts spawning and returns all
 * blocks to the storage. Each row takes 3 to 5 blocks and lays them out in 1.1-unit steps around x
 * 0. Each block gets SquresSum divided across the row, and colours are dealt from a shuffled copy
 * of the round's palette. An odd-length row may carry a star in its middle slot.
 */
using System.Linq;
using UnityEngine;

public class SquadSpawner : MonoBehaviour
{
    [SerializeField] private ColorController _colorController;
    [SerializeField] private SquadStorage _squadStorage;
    [SerializeField] private float _squreSpeed;
    [SerializeField] private float _squreDelay;
    public float SquresSum { get; set; }
    
    private float _minY;
    private float _worldWight;

    private float _spawnTimer;
    
    private bool _gameInProgress = false;

    private void Awake()
    {
        Vector3 posInWorld = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
        _minY = posInWorld.y;
        _worldWight = posInWorld.x / 2f;
    }

    public void StartSpawn()
    {
        _spawnTimer = 0;
        _gameInProgress = true;
    }

    public void StopSpawn()
    {
        _gameInProgress = false;
        _squadStorage.Clear();
    }

    private void Update()
    {
        if (!_gameInProgress)
            return;

        _spawnTimer -= Time.deltaTime;

        if (_spawnTimer <= 0f)
        {
            _spawnTimer = _squreDelay;
            SpawnSquads();
        }
    }

    private void SpawnSquads()
    {
        // The integer Range excludes its upper bound, giving 3, 4 or 5 blocks.
        var spawnCount = Random.Range(3, 6);
        var step = 1.1f;

        // Integer division centres the row. For example, 5 gives slots -2..2, while 4 gives -2..1,
        // shifted half the time to -1..2.
        var x = -(spawnCount / 2);

        if (spawnCount % 2 == 0)
        {
            if (Random.value >= 0.5f)
            {
                x += 1;
            }
        }

        var colorsOrder = _colorController.GetColors().OrderBy(r => Random.value).ToArray();
        var colorIndex = 0;

        // A 10% roll, allowed only for odd counts so that a single middle slot exists.
        var canBeStar = Random.value <= 0.1f && spawnCount % 2 != 0;
        
        for (var i = 0; i < spawnCount; i++)
        {
            var square = _squadStorage.PopSquad();
            
            // The sum is split evenly and floored, never below 1. For example, SquresSum 17 over 5
            // blocks gives 3.
            var value = Mathf.Max(Mathf.FloorToInt(SquresSum / spawnCount), 1);

            // The row starts one unit beyond the negated bottom-edge y.
            square.transform.position = new Vector3((x + i) * step, -_minY + 1, 0);
            square.gameObject.SetActive(true);

            if (canBeStar)
            {
                if(spawnCount == 5 && i == 2)
                {
                    square.Spawn(value, _squreSpeed, true, ExlposiveAll);
                }
                else if(spawnCount == 3 && i == 1)
                {
                    square.Spawn(value, _squreSpeed, true, ExlposiveAll);
                }
                else
                {
                    square.Spawn(value, _squreSpeed, false);
                }
            }
            else
            {
                square.Spawn(value, _squreSpeed, false);
            }

            square.SetColor(colorsOrder[colorIndex]);

            colorIndex++;
            // Colours cycle when the row is longer than the palette. For example, 5 blocks with 3
            // colours repeat the first two.
            if (colorIndex >= colorsOrder.Length)
            {
                colorIndex = 0;
            }
        }
    }

    private void ExlposiveAll()
    {
        var squads = _squadStorage.GetCurrentSquads();
        foreach (var squad in squads)
        {
            if (squad.Enabled)
            {
                // Each block still enabled adds its remaining value to the score before it
                // explodes.
                PlayerInfo.Instance.Scores += squad.Value;
                squad.Explosive();
            }
        }

        // Brings the next row forward to 0.15 seconds from now.
        _spawnTimer = 0.15f;
    }
}
