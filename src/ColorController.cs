/*
 * Holds the colour palette for one round and turns a button click or a 1–3 key press into the
 * current colour. SelectNewColors shuffles the serialized colours, keeps the first colorCount, and
 * paints the matching buttons at half alpha. SelectColor then raises the chosen button to full
 * alpha, dims the rest and fires OnChangeColor for listeners such as the ship. CurrentColor is
 * reset to white at the start of each round. GetColors returns null until SelectNewColors has run.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ColorController : MonoBehaviour
{
    [SerializeField] private Color[] _colors;
    [SerializeField] private Button[] _selectButtons;
    [SerializeField] private CanvasGroup _canvasGroup;
    [SerializeField] private GameObject _fingerObject;

    public Action<Color> OnChangeColor;

    public Color CurrentColor { get; private set; }

    private Color[] _currentGameColors;

    private void Awake()
    {
        for (var i = 0; i < _selectButtons.Length; i++)
        {
            var selectButton = _selectButtons[i];
            // Copied on each pass so that each listener captures its own button index, not the
            // single loop variable that all passes share.
            var index = i;

            selectButton.onClick.AddListener(() =>
            {
                _fingerObject.SetActive(false);
                SelectColor(index);
            });
        }
    }

    public void SelectNewColors(int colorCount)
    {
        CurrentColor = Color.white;
        // Giving every element a fresh random sort key shuffles the palette, and Take keeps at
        // most colorCount of them. For example, 5 colours with colorCount 3 give 3 distinct
        // colours in random order.
        _currentGameColors = _colors.OrderBy(r => Random.value).Take(colorCount).ToArray();

        _fingerObject.SetActive(true);

        // Only the first _currentGameColors.Length buttons are repainted. Any further buttons keep
        // their previous colour and alpha.
        for (var i = 0; i < _currentGameColors.Length; i++)
        {
            _selectButtons[i].image.color = _currentGameColors[i];
            _selectButtons[i].image.color = new Color(
                _selectButtons[i].image.color.r,
                _selectButtons[i].image.color.g,
                _selectButtons[i].image.color.b,
                0.5f);
        }
    }

    public void SetVisibleState(bool state)
    {
        _canvasGroup.gameObject.SetActive(state);
    }

    private void SelectColor(int index)
    {
        // No colours yet, or fewer than the keys and buttons: that choice does nothing.
        if (_currentGameColors == null || index >= _currentGameColors.Length)
        {
            return;
        }

        Color color = _currentGameColors[index];
        // Picking the colour that is already current does nothing: no event fires and no alpha
        // changes.
        if (CurrentColor != color)
        {
            CurrentColor = color;
            OnChangeColor?.Invoke(CurrentColor);

            foreach (var selectButton in _selectButtons)
            {
                // A button counts as selected when its RGB matches the new colour exactly. Alpha
                // is ignored because it was set to 0.5 or 1 on the button and not in the palette.
                var a = (selectButton.image.color.r == CurrentColor.r && 
                    selectButton.image.color.g == CurrentColor.g &&
                    selectButton.image.color.b == CurrentColor.b) ? 1f : 0.5f;
                
                selectButton.image.color = new Color(
                    selectButton.image.color.r,
                    selectButton.image.color.g,
                    selectButton.image.color.b,
                    a);
            }
        }
    }

    private void Update()
    {
        // Keys 1–3 pick the first three game colours; a key with no colour does nothing.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            SelectColor(0);
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            SelectColor(1);
        }

        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            SelectColor(2);
        }
    }

    public Color[] GetColors()
    {
        return _currentGameColors;
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so the index stays within
    /// 0..Length-1.
    /// </summary>
    public Color GetRandomColor()
    {
        return _currentGameColors[Random.Range(0, _currentGameColors.Length)];
    }
}
