using General;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.Engine;

/// <summary>
/// What the game's Unity scene holds, built as the scene file would: each object with its components and
/// every serialized field set. Prefabs are kept inactive. Art is blank.
/// </summary>
public sealed class Scene
{
    public ColorController ColorController;
    public Button[] ColorButtons;
    public ShipController Ship;
    public ShipShooting ShipShooting;
    public SpriteRenderer Bullet;
    public SquadStorage SquadStorage;
    public SquadSpawner SquadSpawner;
    public PowerUpManager PowerUpManager;
    public GameManager GameManager;
    public GameObject Menu;
    public Button PlayButton;
    public MonoBehaviour Bootstrapper;

    public static Scene Load()
    {
        Scene scene = null;
        LoadScene(() => scene = new Scene());
        return scene;
    }

    private Scene()
    {
        Add<Camera>("Main Camera");
        var endLine = new GameObject("EndLine").transform;
        endLine.position = new Vector3(0f, -3f);

        var colorPanel = Add<CanvasGroup>("ColorPanel");
        colorPanel.gameObject.SetActive(false);
        ColorButtons = new Button[3];
        for (var i = 0; i < ColorButtons.Length; i++)
        {
            ColorButtons[i] = Add<Button>("ColorButton" + i, colorPanel.transform);
            ColorButtons[i].image = ColorButtons[i].gameObject.AddComponent<Image>();
        }

        ColorController = Add<ColorController>("ColorController");
        SetField(ColorController, "_colors", new[]
        {
            new Color(1f, 0.2f, 0.2f), new Color(0.2f, 1f, 0.2f), new Color(0.2f, 0.4f, 1f),
            new Color(1f, 0.9f, 0.2f), new Color(0.8f, 0.3f, 1f)
        });
        SetField(ColorController, "_selectButtons", ColorButtons);
        SetField(ColorController, "_canvasGroup", colorPanel);
        SetField(ColorController, "_fingerObject", new GameObject("Finger"));

        Bullet = Prefab<SpriteRenderer>("Bullet");
        Bullet.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.4f);
        Add<SpriteRenderer>("Sprite", Bullet.transform);

        var block = Prefab<SquadController>("Block");
        SetField(block, "_sprite", Add<SpriteRenderer>("Sprite", block.transform));
        SetField(block, "_fillSprite", Add<SpriteRenderer>("Fill", block.transform));
        SetField(block, "_tileSprite", Add<SpriteRenderer>("Tile", block.transform));
        SetField(block, "_textMesh1", Add<TextMesh>("Text1", block.transform));
        SetField(block, "_textMesh2", Add<TextMesh>("Text2", block.transform));
        SetField(block, "_particle", Add<ParticleSystem>("Particle", block.transform));
        var star = new GameObject("Star");
        star.transform.SetParent(block.transform);
        SetField(block, "_star", star);
        SetField(block, "_boxCollider", block.gameObject.AddComponent<BoxCollider2D>());
        SetField(block, "_audioSource", block.gameObject.AddComponent<AudioSource>());
        SetField(block, "_damageClip", new AudioClip());
        SetField(block, "_explosiveClip", new AudioClip());

        Ship = Add<ShipController>("Ship");
        Ship.transform.position = new Vector3(0f, -4f);
        ShipShooting = Ship.gameObject.AddComponent<ShipShooting>();
        var shotPoint = new GameObject("ShotPoint").transform;
        shotPoint.SetParent(Ship.transform);
        shotPoint.position = new Vector3(0f, -3.5f);
        SetField(ShipShooting, "_bulletSpeed", 12f);
        SetField(ShipShooting, "_shotPoint", shotPoint);
        SetField(ShipShooting, "_colorController", ColorController);
        SetField(ShipShooting, "_bullets", new[] { Bullet });
        SetField(ShipShooting, "_shootSound", new AudioClip());

        SquadStorage = Add<SquadStorage>("SquadStorage");
        SquadSpawner = Add<SquadSpawner>("SquadSpawner");
        PowerUpManager = Add<PowerUpManager>("PowerUpManager");
        GameManager = Add<GameManager>("GameManager");
        var mainMenu = Add<MainMenu>("MainMenu");
        Menu = new GameObject("Menu");
        PlayButton = Add<Button>("PlayButton", Menu.transform);

        SetField(Ship, "_squadStorage", SquadStorage);
        SetField(Ship, "_shipShooting", ShipShooting);
        SetField(Ship, "_colorController", ColorController);

        SetField(SquadStorage, "_squad", block);
        SetField(SquadStorage, "_endLine", endLine);
        SetField(SquadStorage, "_gameManager", GameManager);
        SetField(SquadStorage, "_mainMenu", mainMenu);

        SetField(SquadSpawner, "_colorController", ColorController);
        SetField(SquadSpawner, "_squadStorage", SquadStorage);
        SetField(SquadSpawner, "_squreSpeed", 0.5f);
        SetField(SquadSpawner, "_squreDelay", 3f);

        SetField(PowerUpManager, "_powerUpInfos", new[]
        {
            new PowerUpInfo { PowerUpType = EPowerUp.WhiteColor, PowerUpObject = Prefab<SpriteRenderer>("WhiteColor").gameObject },
            new PowerUpInfo { PowerUpType = EPowerUp.FireRate, PowerUpObject = Prefab<SpriteRenderer>("FireRate").gameObject }
        });
        SetField(PowerUpManager, "_cooldown", 8f);
        SetField(PowerUpManager, "_powerUpSpeed", 1.5f);
        SetField(PowerUpManager, "_powerUpDuration", 6f);
        SetField(PowerUpManager, "_chance", 50f);
        SetField(PowerUpManager, "_endLine", endLine);
        SetField(PowerUpManager, "_shipShooting", ShipShooting);
        SetField(PowerUpManager, "_shipController", Ship);

        SetField(GameManager, "_colorController", ColorController);
        SetField(GameManager, "_squadSpawner", SquadSpawner);
        SetField(GameManager, "_shipController", Ship);
        SetField(GameManager, "_shipShooting", ShipShooting);
        SetField(GameManager, "_powerUpManager", PowerUpManager);
        SetField(GameManager, "_colorCount", 3);
        SetField(GameManager, "_squresSum", 12f);
        SetField(GameManager, "_bulletName", "Bullet");

        SetField(mainMenu, "_menu", Menu);
        SetField(mainMenu, "_playButton", PlayButton);
        SetField(mainMenu, "_gameManager", GameManager);

        Bootstrapper = Add<PluginsBootstrapper>("PluginsBootstrapper");
    }

    private static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        return gameObject.AddComponent<T>();
    }

    private static T Prefab<T>(string name) where T : Component, new()
    {
        var prefab = Add<T>(name);
        prefab.gameObject.SetActive(false);
        return prefab;
    }
}
