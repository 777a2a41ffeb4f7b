/*
 * Slides the ship horizontally toward a target squad and enables shooting once it is lined up. The
 * target comes from the lowest row of enabled squads: among squads within 0.1 of that row's y, it
 * is the one nearest in x that is enabled and matches the chosen colour. While white shots are
 * active, any colour qualifies. Retargeting happens on each colour change, on every frame with no
 * target, and when the target stops being enabled.
 */
using System;
using UnityEngine;
using System.Linq;

public class ShipController : MonoBehaviour
{
    [SerializeField] private SquadStorage _squadStorage;
    [SerializeField] private ShipShooting _shipShooting;
    [SerializeField] private ColorController _colorController;

    private float _y;
    private SquadController _currentTarget;

    private void Awake()
    {
        _y = transform.position.y;
        _colorController.OnChangeColor += OnChangeColor;
    }

    public void OnChangeColor(Color color)
    {
        _currentTarget = null;

        try
        {
            var squads = _squadStorage.GetCurrentSquads();
            // Min throws on an empty sequence when no squad is enabled. The empty catch turns that
            // case into having no target.
            var minYElement = squads.Where(s => s.Enabled).Min(s => s.transform.position.y);
            _currentTarget = _squadStorage.GetCurrentSquads()
                .Where(s => Math.Abs(s.transform.position.y - minYElement) < 0.1f)
                .OrderBy(s => Math.Abs(s.transform.position.x - transform.position.x)).Where(s =>
                    s.Enabled &&
                    (_shipShooting.WhiteColor || s.Color == color)).FirstOrDefault();
        }
        catch (Exception)
        {
        }
    }

    public void Reset()
    {
        _currentTarget = null;
    }

    private void Update()
    {
        if (_currentTarget != null)
        {
            if (!_currentTarget.Enabled)
            {
                _shipShooting.ShootEnable = false;
                _currentTarget = null;
                OnChangeColor(_colorController.CurrentColor);
                return;
            }

            // Moves toward the target's x at 5 units per second while keeping the y captured in
            // Awake.
            transform.position = new Vector3(
                Mathf.MoveTowards(transform.position.x, _currentTarget.transform.position.x, Time.deltaTime * 5), _y);
            // Fires only when within 0.1 units of the target's x.
            _shipShooting.ShootEnable = Math.Abs(transform.position.x - _currentTarget.transform.position.x) < 0.1f;
        }
        else
        {
            OnChangeColor(_colorController.CurrentColor);
            _shipShooting.ShootEnable = false;
        }
    }
}
