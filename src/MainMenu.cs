using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The play button hides the menu and starts a round; a lost round ends a moment later and the menu
/// comes back.
/// </summary>
public class MainMenu : MonoBehaviour
{
    [SerializeField] private GameObject _menu;
    [SerializeField] private Button _playButton;
    [SerializeField] private GameManager _gameManager;

    private void Awake()
    {
        _playButton.onClick.AddListener(() =>
        {
            _menu.SetActive(false);
            _gameManager.StartGame();
        });
    }

    public void StartGameEnd()
    {
        // Lose at once, so SquadStorage calls this only once. It is still looping over its blocks, so
        // they are cleared away later rather than here.
        _gameManager.GameState = EGameState.Lose;
        StartCoroutine(EndGame());
    }

    private IEnumerator EndGame()
    {
        yield return new WaitForSeconds(1f);

        _gameManager.EndGame();
        _menu.SetActive(true);
    }
}
