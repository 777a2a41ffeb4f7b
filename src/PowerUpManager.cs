/*
 * Periodically spawns one falling power-up pickup and applies its effect once the pickup passes
 * the end line. Update runs a cooldown timer only while no pickup exists. Each time the timer
 * expires, a roll against _chance may instantiate a random entry from _powerUpInfos. While a
 * pickup exists, it moves down every frame; once below _endLine it triggers ActivatePowerUp and is
 * destroyed. Effects change ShipShooting state and undo themselves after _powerUpDuration through
 * a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerUpManager : MonoBehaviour
{
    [SerializeField] private PowerUpInfo[] _powerUpInfos;
    [SerializeField] private float _cooldown;
    [SerializeField] private float _powerUpSpeed;
    [SerializeField] private float _powerUpDuration;
    [SerializeField, Range(0, 100)] private float _chance;
    [SerializeField] private Transform _endLine;
    [Space(10), SerializeField] private ShipShooting _shipShooting;
    [SerializeField] private ShipController _shipController;

    private GameObject _currentPowerUp;
    private EPowerUp _currentPowerUpType;
    private float? _timer;
    private float _minY;
    private float _worldWight;

    private void Awake()
    {
        Vector3 posInWorld = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
        _minY = posInWorld.y;
        // The right screen edge in world units, scaled to 75%, bounds the random spawn x on both
        // sides. For example, an edge at 4 gives a range of -3..3.
        _worldWight = posInWorld.x * 0.75f;
    }

    public void Clear()
    {
        // A null timer is refilled with the full cooldown on the next Update.
        _timer = null;

        if (_currentPowerUp != null)
        {
            Destroy(_currentPowerUp);
            _currentPowerUp = null;
        }
    }

    private void ActivatePowerUp(EPowerUp powerUp)
    {
        switch (powerUp)
        {
            case EPowerUp.WhiteColor:
                _shipShooting.WhiteColor = true;
                StartCoroutine(Delay(_powerUpDuration, () =>
                {
                    _shipShooting.WhiteColor = false;
                    // The target may be of a colour other than the chosen one.
                    _shipController.Reset();
                }));
                break;
            case EPowerUp.FireRate:
                // Doubles the player's base fire rate. The delayed action restores the base rate
                // read at that moment, not a saved earlier value.
                _shipShooting.ShootingSpeed = PlayerInfo.Instance.FireRate * 2f;
                StartCoroutine(Delay(_powerUpDuration,
                    () => _shipShooting.ShootingSpeed = PlayerInfo.Instance.FireRate));
                break;
        }
    }

    private IEnumerator Delay(float delay, Action onAction)
    {
        yield return new WaitForSeconds(delay);
        onAction?.Invoke();
    }

    private void Update()
    {
        // The timer is nullable so that null marks "not started"; it is filled here on first use
        // or after Clear.
        if (_timer is null)
        {
            _timer = _cooldown;
        }

        //// обработка таймера ////
        if (_currentPowerUp == null)
        {
            _timer -= Time.deltaTime;
            if (_timer <= 0)
            {
                _timer = _cooldown;

                // Unity's float Random.Range includes both ends, so a _chance of 100 always spawns
                // a pickup.
                if (UnityEngine.Random.Range(0f, 100f) <= _chance)
                {
                    var powerUpInfo = _powerUpInfos[UnityEngine.Random.Range(0, _powerUpInfos.Length)];
                    _currentPowerUpType = powerUpInfo.PowerUpType;
                    _currentPowerUp = Instantiate(powerUpInfo.PowerUpObject);
                    // Negating the bottom-edge y and scaling it by 1.2 sets the start height. For
                    // example, a bottom edge at -5 gives y 6.
                    _currentPowerUp.transform.position = new Vector3(UnityEngine.Random.Range(-_worldWight, _worldWight),
                        -_minY * 1.2f, 0);
                }
            }
        }

        //// обработка powerup ////
        else
        {
            _currentPowerUp.transform.position +=
                -Vector3.up * _powerUpSpeed * Time.deltaTime;

            // Activation happens when the pickup falls below the end line, not when it touches the
            // ship.
            if (_currentPowerUp.transform.position.y < _endLine.position.y)
            {
                ActivatePowerUp(_currentPowerUpType);
                Destroy(_currentPowerUp);
                _currentPowerUp = null;
            }
        }
    }
}
