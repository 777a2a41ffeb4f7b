/*
 * Drives one pooled block: its colour, hit points, fill gauge, optional star and explosion. Spawn
 * resets the visuals and collider for reuse and sets the value and fall speed; SetColor then gives
 * the block its colour. A bullet whose colour matches the block's, or is white, lowers Value by
 * the game damage, adds a point and raises the fill. At zero or below, the block explodes. Enabled
 * reports whether the main sprite is shown, which other classes use to tell live blocks from
 * exploded ones.
 */
using System;
using UnityEngine;

public class SquadController : MonoBehaviour
{
    [SerializeField] private SpriteRenderer _sprite;
    [SerializeField] private SpriteRenderer _fillSprite;
    [SerializeField] private SpriteRenderer _tileSprite;
    [SerializeField] private TextMesh _textMesh1;
    [SerializeField] private TextMesh _textMesh2;
    [SerializeField] private ParticleSystem _particle;
    [SerializeField] private BoxCollider2D _boxCollider;
    [SerializeField] private AudioSource _audioSource;
    [SerializeField] private AudioClip _damageClip;
    [SerializeField] private AudioClip _explosiveClip;
    [SerializeField] private GameObject _star;

    private Action _onDestroy;

    public Color Color { get; private set; }
    public int Value { get; private set; }
    public int MaxValue { get; private set; }
    public float SquadSpeed { get; private set; }

    public bool Enabled => _sprite.enabled;

    public void Spawn(int value, float speed, bool isStar, Action onDestroy = null)
    {
        _particle.Stop();

        _sprite.enabled = true;
        _fillSprite.enabled = true;

        // The fill starts at zero height and grows with damage.
        _fillSprite.transform.localScale = new Vector3(1f, 0f, 1f);
        _boxCollider.enabled = true;

        _tileSprite.color = Color.white;
        _tileSprite.gameObject.SetActive(true);

        _particle.gameObject.SetActive(false);

        // Star blocks show the star instead of their value text.
        _textMesh1.gameObject.SetActive(!isStar);
        _textMesh2.gameObject.SetActive(!isStar);

        _star.SetActive(isStar);

        _onDestroy = onDestroy;

        SetValueText(value);
        // MaxValue is fixed at spawn and serves as the base for the fill ratio.
        MaxValue = value;
        SquadSpeed = speed;
    }

    public void SetColor(Color color)
    {
        Color = color;
        _sprite.color = Color;
        _fillSprite.color = Color;
    }

    public void SetValueText(int value)
    {
        var textValue = value.ToString();
        Value = value;
        _textMesh1.text = textValue;
        _textMesh2.text = textValue;
    }

    public void Explosive()
    {
        _sprite.enabled = false;
        _fillSprite.enabled = false;
        _boxCollider.enabled = false;
        _tileSprite.gameObject.SetActive(false);
        _textMesh1.gameObject.SetActive(false);
        _textMesh2.gameObject.SetActive(false);

        _particle.gameObject.SetActive(true);
        _star.SetActive(false);

        // colorOverLifetime is a module wrapper, so assigning col.color further down writes
        // through to the particle system.
        var col = _particle.colorOverLifetime;

        var gradient = new Gradient();
        gradient.SetKeys(
            new GradientColorKey[]
            {
                new GradientColorKey(Color, 0f), new GradientColorKey(Color, 1f)
            },
            new GradientAlphaKey[]
            {
                new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f)
            }
        );

        if (PlayerInfo.Instance.Sounds)
        {
            _audioSource.PlayOneShot(_explosiveClip);
        }
        
        // For star blocks the spawner passes a callback that explodes every enabled block. This
        // block's sprite is already disabled by now, so the callback skips it.
        _onDestroy?.Invoke();

        col.color = gradient;

        _particle.Clear();
        _particle.Play();
    }

    public void OnTriggerEnter2D(Collider2D collider)
    {
        var sprite = collider.GetComponent<SpriteRenderer>();

        if (sprite != null)
        {
            if (sprite.color == Color || sprite.color == Color.white)
            {
                Value -= PlayerInfo.Instance.GameDamage;
                PlayerInfo.Instance.Scores += 1;

                // The fill is the share of hit points lost. For example, MaxValue 10 and Value 4
                // give a scale of 0.6; a negative Value pushes the scale past 1.
                var fillScale = 1f - Value / (float)MaxValue;
                _fillSprite.transform.localScale = new Vector3(1f, fillScale, 1f);

                if (PlayerInfo.Instance.Sounds)
                {
                    _audioSource.PlayOneShot(_damageClip);
                }

                if(Value <= 0)
                {
                    PlayerInfo.Instance.BlockCount += 1;
                    Explosive();
                }
                else
                {
                    SetValueText(Value);
                }
            }
        }

        // Any object that enters the trigger is deactivated, whether or not it matched, so a
        // wrong-colour bullet is absorbed too.
        collider.gameObject.SetActive(false);
    }
}
