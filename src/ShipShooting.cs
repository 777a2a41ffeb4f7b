/*
 * Fires pooled bullets upward from _shotPoint at ShootingSpeed shots per second while ShootEnable
 * is set. SpawnBullets must run first: it sets the rate from the player's fire rate and fills the
 * pool with 50 copies of the named prefab, mapping each copy to its child "Sprite" renderer. Each
 * Update moves live bullets up and returns those past the top of the screen to the pool. When the
 * timer runs out, it takes the first pooled bullet, colours it and its child sprite, and moves it
 * to the live list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShipShooting : MonoBehaviour
{
    [SerializeField] private float _bulletSpeed;
    [SerializeField] private Transform _shotPoint;
    [SerializeField] private ColorController _colorController;
    [SerializeField] private SpriteRenderer[] _bullets;
    [SerializeField] private AudioClip _shootSound;

    private List<SpriteRenderer> _bulletsPool;
    private List<SpriteRenderer> _bulletsForClear;
    private List<SpriteRenderer> _spawnedBullets;
    private Dictionary<SpriteRenderer, SpriteRenderer> _sprites;
    private AudioSource _audioSource;
    private float _maxY;
    private float _shootTimer;

    public bool ShootEnable { get; set; }
    public bool WhiteColor { get; set; }
    public float ShootingSpeed { get; set; }

    private void Awake()
    {
        _bulletsPool = new List<SpriteRenderer>();
        _bulletsForClear = new List<SpriteRenderer>();
        _spawnedBullets = new List<SpriteRenderer>();
        _sprites = new Dictionary<SpriteRenderer, SpriteRenderer>();

        _audioSource = gameObject.AddComponent<AudioSource>();

        // World y of the top screen edge; bullets above it are recycled.
        _maxY = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y;
    }

    public void SpawnBullets(string bulletName)
    {
        ShootingSpeed = PlayerInfo.Instance.FireRate;

        // The first shot waits one full period. For example, a fire rate of 4 gives 0.25 seconds.
        _shootTimer = 1f / ShootingSpeed;

        var bulletPrefab = _bullets.FirstOrDefault(b => b.name == bulletName);

        for (var i = 0; i < 50; i++)
        {
            var bullet = Instantiate(bulletPrefab);
            bullet.gameObject.SetActive(false);
            _bulletsPool.Add(bullet);
            // The child renderer is looked up once here, so firing can colour it without searching
            // for it on every shot.
            _sprites.Add(bullet, bullet.transform.Find("Sprite").GetComponent<SpriteRenderer>());
        }
    }

    public void Clear()
    {
        // Live and pooled bullets are destroyed, not deactivated, so SpawnBullets must run again
        // before firing resumes.
        foreach (var bullet in _spawnedBullets)
        {
            Destroy(bullet.gameObject);
        }

        foreach (var bullet in _bulletsPool)
        {
            Destroy(bullet.gameObject);
        }

        _spawnedBullets.Clear();
        _bulletsPool.Clear();
        _sprites.Clear();
    }

    private void Update()
    {
        // Bullets are collected first and moved afterwards because _spawnedBullets cannot change
        // while the foreach is enumerating it.
        _bulletsForClear.Clear();
        foreach (var bullet in _spawnedBullets)
        {
            bullet.transform.position += Vector3.up * _bulletSpeed * Time.deltaTime;
            if (bullet.transform.position.y > _maxY)
            {
                bullet.gameObject.SetActive(false);
                _bulletsForClear.Add(bullet);
            }
        }

        foreach (var bullet in _bulletsForClear)
        {
            _spawnedBullets.Remove(bullet);
            _bulletsPool.Add(bullet);
        }

        _shootTimer -= Time.deltaTime;
        // The timer keeps counting down while shooting is disabled. Once it reaches zero, a shot
        // fires on the first frame that shooting is enabled.
        if (_shootTimer <= 0 && ShootEnable)
        {
            _shootTimer = 1f / ShootingSpeed;
            var bullet = _bulletsPool[0];
            bullet.transform.position = _shotPoint.position;
            bullet.gameObject.SetActive(true);

            // SquadController accepts white hits whatever its own colour, so during the white
            // power-up bullets can damage any squad.
            var color = WhiteColor ? Color.white : _colorController.CurrentColor;
            bullet.color = color;
            _sprites[bullet].color = color;
            _spawnedBullets.Add(bullet);
            _bulletsPool.RemoveAt(0);

            if (PlayerInfo.Instance.Sounds)
            {
                _audioSource.PlayOneShot(_shootSound, 0.85f);
            }
        }
    }
}
