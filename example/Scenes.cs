/*
 * Builds every scene in code: Register hands Engine one builder method per scene index, and the
 * engine calls that builder on each load. The builders make their objects through the small
 * helpers Make, Button and Text, and each one starts with Common, which adds the camera, the three
 * audio singletons and the fader. Script fields are filled with direct references to objects made
 * in the same builder, so a scene must create everything its scripts point at. Board is the
 * largest builder: a downward-looking camera carrying the HUD, 104 cells laid in a zigzag, and 16
 * piece prefabs.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// The scenes built in code, as the engine's scene files would hold them: only the names, tags,
/// components and field values that the scripts look up. Art and sound are blank placeholders.
/// </summary>
public static class Scenes
{
    public const float BoardCameraX = -0.8848206f;

    /// <summary>One music asset for the menu and the board, so the music goes on across them.</summary>
    static readonly AudioClip MusicClip = Blank("music");

    public static void Register()
    {
        // These are the numbers the scripts load by: the language buttons go to 1, the menu
        // buttons and the wait screen to 3, and the map icon to 4.
        Engine.RegisterScene(0, Logo);
        Engine.RegisterScene(1, MainMenu);
        Engine.RegisterScene(2, NewGame);
        Engine.RegisterScene(3, Characters);
        Engine.RegisterScene(4, Board);
        Engine.RegisterScene(5, Language);
    }

    /// <summary>
    /// x, y and z are local coordinates, relative to the parent when one is given. An object
    /// without a parent is a root, which the next scene load destroys unless it is kept.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, float z = 0, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>A clickable object: a collider and a sprite of its own name.</summary>
    static GameObject Button(string name, float x, float y, float z = 0, Transform parent = null, float size = 1)
    {
        GameObject go = Make(name, x, y, z, parent);
        go.transform.localScale = new Vector3(size, size, size);
        go.AddComponent<Collider>();
        // Each button gets a sprite with its own name, which is what show prints for it.
        go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        return go;
    }

    static AudioClip Blank(string name)
    {
        // One second of mono: 44100 samples at 44100 Hz give a length of 1 s. A source playing it
        // without looping stops after 30 frames at the default step.
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }

    static TextMesh Text(string name, float x, float y, float z, Transform parent)
    {
        GameObject go = Make(name, x, y, z, parent);
        go.AddComponent<MeshRenderer>();
        return go.AddComponent<TextMesh>();
    }

    /// <summary>What every scene holds: the camera, the three audio singletons and the fader.</summary>
    static GameObject Common(string fader = "Fader")
    {
        // The MainCamera tag lets Camera.main find this camera, which click and mouse presses both
        // need.
        GameObject camera = Make("Main Camera", 0, 0, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographicSize = 5;
        camera.AddComponent<CamRescaler>();
        // Four sources for effects, two for looping effects and two for music, all added before
        // the singleton component itself.
        AudioSingleton<AudioFxSingleton>("AudioFx", 4);
        AudioSingleton<AudioLoopFxSingleton>("AudioLoopFx", 2);
        AudioSingleton<AudioMusicSingleton>("AudioMusic", 2);
        GameObject fade = Make(fader, 0, 0, -9, camera.transform);
        // The fader hangs from the camera so it moves with it, and it starts as fully transparent
        // black.
        fade.AddComponent<SpriteRenderer>().material.color = new Color(0, 0, 0, 0);
        fade.AddComponent<sceneFade>();
        return camera;
    }

    static void AudioSingleton<T>(string name, int channels) where T : MonoBehaviour
    {
        GameObject go = Make(name);
        for (int i = 0; i < channels; i++) go.AddComponent<AudioSource>();
        go.AddComponent<T>();
    }

    static void Music()
    {
        AudioMusicManager music = Make("Music").AddComponent<AudioMusicManager>();
        music.audioClips = new[] { MusicClip };
        music.volumes = new[] { 1f };
    }

    static void Logo()
    {
        Common();
        Make("Logo").AddComponent<LogoScreen>();
    }

    static void Language()
    {
        Common();
        string[] suffixes = { "es", "en", "eu" };
        // Puts buttons at x = -3, 0 and 3; each sets its language suffix and loads scene 1.
        for (int i = 0; i < suffixes.Length; i++)
        {
            GameObject button = Button(suffixes[i], -3 + 3 * i, 0);
            button.tag = "Button";
            LangSelector selector = button.AddComponent<LangSelector>();
            selector.langSuffix = suffixes[i];
            selector.sceneToLoad = 1;
        }
    }

    static void MainMenu()
    {
        Common().AddComponent<MagicCamera>();
        Music();
        GameObject menu = Make("Menu");
        string[] sections = { "Unboxing", "Options", "Credits", "CharSelection" };
        // The sections are made as Menu's children in array order, so index i here is section i in
        // Menu and ChangeMenu.Section i below.
        menu.AddComponent<Menu>().sections = sections.Select(s => Make(s, 0, 0, 0, menu.transform)).ToArray();
        for (int i = 0; i < sections.Length; i++)
        {
            // Four buttons along y = 3, at x = -6, -2, 2 and 6.
            ChangeMenu change = Button(sections[i] + "Button", -6 + 4 * i, 3).AddComponent<ChangeMenu>();
            change.section = (ChangeMenu.Section)i;
            change.menu = menu;
        }
        string[] socials = { "Facebook", "Twitter", "Plus", "Web" };
        for (int i = 0; i < socials.Length; i++)
        {
            ShareButton share = Button(socials[i], -6 + 4 * i, -3).AddComponent<ShareButton>();
            // The first three take the Social values 1, 2 and 3 in order, and the last takes None.
            share.social = i < 3 ? (ShareButton.Social)(i + 1) : ShareButton.Social.None;
            share.url = "https://example.com/game?from=menu&lang=all";
        }
        Button("Play", -2, 0).AddComponent<SceneLoadButton>().sceneToLoad = 3;
        Button("Start", 2, 0).AddComponent<SceneLoadUpdate>().sceneToLoad = 3;
    }

    static void NewGame()
    {
        Common();
        GameObject wait = Make("WaitScreen");
        wait.AddComponent<WaitScreen>().nextScene = 3;
        wait.AddComponent<DestroyDataMover>();
        GameObject maps = Make("Maps", -3.981608f, 0);
        maps.AddComponent<MapSelector>();
        // Maps sits at x = -3.981608 and its icon at local x 3.981608, which puts the icon at
        // world x 0.
        Button("Map1", 3.981608f, 0, 0, maps.transform).AddComponent<MapSelectorIcon>().mapSceneId = 4;
    }

    static void Characters()
    {
        // Only this scene names its fader FaderLoad.
        Common("FaderLoad");
        var noChar = new Sprite { name = "noChar" };
        GameObject ok = Button("OK", 6, -4);
        // Two materials are set, but the material property and show read only the first.
        ok.GetComponent<Renderer>().materials = new[] { new Material(), new Material() };
        CharSelectOK okButton = ok.AddComponent<CharSelectOK>();
        okButton.deactivate = Color.gray;
        okButton.activate = Color.white;
        ok.AddComponent<ScaleDance>();
        GameObject data = Make("GameData");
        data.tag = "GameData";
        GameData gameData = data.AddComponent<GameData>();
        gameData.botonJugar = ok;
        gameData.noCharSprite = noChar;
        for (int i = 0; i < 16; i++)
        {
            // Two rows of eight: i 0..7 at y = 3 and i 8..15 at y = 1, with x = -7 + 2 × (i mod
            // 8). So char_9 lands at (-5, 1).
            GameObject character = Button("char_" + i, -7 + 2 * (i % 8), i < 8 ? 3 : 1);
            character.AddComponent<CharSelector>().playerId = i;
            character.AddComponent<ScaleDance>();
            // The slots are numbered from 1 and share one noChar sprite; noChar_16 (i = 15) sits
            // at x = 6.5, y = -1.5.
            Make("noChar_" + (i + 1), -7 + 0.9f * i, -1.5f).AddComponent<SpriteRenderer>().sprite = noChar;
        }
        GameObject undo = Button("Undo", 3, -4);
        undo.AddComponent<UndoCharSelection>();
        UndoCharSelectOK undoColour = undo.AddComponent<UndoCharSelectOK>();
        undoColour.deactivate = Color.gray;
        undoColour.activate = Color.white;
        GameObject x2dice = Make("x2dice", 0, -4);
        x2dice.AddComponent<MeshRenderer>();
        x2dice.AddComponent<DicesCharSelection>();
    }

    /// <summary>
    /// The board lies on the ground (y = 0) and the camera looks straight down at it; the HUD hangs
    /// from the camera. Cells 0..103 zigzag over 13 columns and 8 rows.
    /// </summary>
    static void Board()
    {
        GameObject camera = Common();
        // Euler(90, 0, 0) turns the camera's forward from +z to straight down. An orthographic
        // size of 0.4 shows 0.8 units of board from top to bottom.
        camera.transform.localPosition = new Vector3(BoardCameraX, 0.5f, 0);
        camera.transform.localRotation = Quaternion.Euler(90, 0, 0);
        camera.GetComponent<Camera>().orthographicSize = 0.4f;
        CamController cam = camera.AddComponent<CamController>();
        cam.camPosOffset = new Vector2(0, 0);
        cam.camLimitLeft = -1.2f;
        cam.camLimitRight = 1.2f;
        cam.camLimitDown = -1;
        cam.camLimitUp = 1;
        cam.camLimitZoomDown = 0.3f;
        cam.camLimitZoomUp = 1;

        // A child of the camera with size 0, so its unit-cube bounds have no extent.
        GameObject dados = Button("dados", 0.5f, -0.25f, 0.1f, camera.transform, 0);
        Dice dice = dados.AddComponent<Dice>();
        dice.sound = Blank("dice");
        dice.dice_1 = Make("dice_1", -1, 0, 0, dados.transform);
        dice.dice_2 = Make("dice_2", 1, 0, 0, dados.transform);
        Vector3[] faces = { new Vector3(0, 0, 0), new Vector3(90, 0, 0), new Vector3(0, 90, 0), new Vector3(0, 270, 0), new Vector3(270, 0, 0), new Vector3(180, 0, 0) };
        dice.rotationDestiny_1 = faces;
        // ToArray gives the second die its own copy of the six face rotations, so changing one
        // array leaves the other alone.
        dice.rotationDestiny_2 = faces.ToArray();
        GameObject close = Button("iconoCerrar", 0.6f, 0.32f, 0.1f, camera.transform, 0.06f);
        close.AddComponent<GoToCharSelection>();
        GameObject marker = Make("playerMarker", -0.6f, 0.32f, 0.1f, camera.transform);
        GameObject sparks = Make("touchSparks", 0, 0, 0.1f, camera.transform);
        GameObject card = Make("casImageBack", 0.005076773f, 0.25f, 0.155467f, camera.transform);
        card.AddComponent<MeshRenderer>();
        TextMesh toDo = Text("ToDoText", 0, 0.35f, 0.1f, camera.transform);
        SpriteRenderer help = Make("helpSprite", 0, -0.3f, 0.1f, camera.transform).AddComponent<SpriteRenderer>();
        GameObject penalty = Make("pentaltyText", 0, 0.1f, 0.1f, camera.transform);
        GameObject x2dice = Make("x2dice", 0.35f, -0.25f, 0.1f, camera.transform);
        x2dice.AddComponent<MeshRenderer>();

        GameObject tablero = Make("Tablero");
        tablero.tag = "Tablero";
        tablero.AddComponent<AudioSource>();
        tablero.AddComponent<AudioSource>();
        tablero.AddComponent<Mission>();
        GameController game = tablero.AddComponent<GameController>();
        game.touchSparks = sparks;
        game.casImageBack = card;
        // The three card texts hang from the card at local y 0.05, 0 and -0.05.
        game.casImageTitle = Text("casImageTitle", 0, 0.05f, 0, card.transform);
        game.casImageText = Text("casImageText", 0, 0, 0, card.transform);
        game.casImagePenaltyText = Text("casImagePenaltyText", 0, -0.05f, 0, card.transform);
        game.toDoText = toDo;
        game.carMaterials = Enumerable.Range(0, 4).Select(i => new Material { name = "card_" + i }).ToArray();
        game.endEffect = Make("endEffect", 0.7190956f, 0.05f, 0.2559078f).AddComponent<ParticleSystem>();
        game.cambioTurnoSound = Blank("cambioTurno");
        game.ganadorSound = Blank("ganador");
        game.tarjetaEntradaSound = Blank("tarjetaEntrada");
        game.endingSound = Blank("ending");
        game.volverAlPrincipioSound = Blank("volverAlPrincipio");
        game.pasosSound = Blank("pasos");
        game.tragar = Blank("tragar");
        game.dados = dados;
        game.iconoCerrar = close;
        game.playerMarker = marker;
        game.helpSprite = help;
        game.pentaltyText = penalty;
        game.x2dice = x2dice;
        GameObject start = Make("StartArea", -1.05f, 0, -0.525f);
        // The start area is a flat box 0.1 wide and deep, one cell step (0.15) left of cell 0, and
        // it is the camera's first target.
        start.transform.localScale = new Vector3(0.1f, 0.01f, 0.1f);
        start.AddComponent<MeshRenderer>();
        game.initalPositionMargins = start;
        cam.target = start.transform;
        // Sixteen pieces with player ids 0..15, made as prefabs, so they stay out of the scene
        // until Instantiate copies them.
        game.ficha = Enumerable.Range(0, 16).Select(Piece).ToArray();

        for (int i = 0; i < 104; i++)
        {
            // Rows of 13 run alternately: even rows go left to right, odd rows right to left. Cell
            // 13 is row 1, column 12, at x 0.9, z -0.375; cell 25 is row 1, column 0, back at x
            // -0.9. Eight rows cover cells 0..103.
            int row = i / 13, column = row % 2 == 0 ? i % 13 : 12 - i % 13;
            Make("casilla_" + i, -0.9f + 0.15f * column, 0, -0.525f + 0.15f * row);
        }
        Make("DataMover").AddComponent<DataMover>();
        GameObject weather = Make("Weather");
        // The weathers are children in the order Sunny, Cloudy, Rainy, Stormy, so weather index 0
        // is Sunny.
        weather.AddComponent<Weather>().weathers = new[] { "Sunny", "Cloudy", "Rainy", "Stormy" }.Select(n => Make(n, 0, 0, 0, weather.transform)).ToArray();
        GameObject scorer = Make("PlayerScorer", 0, 0, 0.2f, camera.transform);
        PlayerScorer heads = scorer.AddComponent<PlayerScorer>();
        // Six heads spaced 0.08 apart from local x -0.6, and sixteen character sprites, char_0 to
        // char_15.
        heads.heads = Enumerable.Range(0, 6).Select(i => Make("head_" + i, -0.6f + 0.08f * i, -0.35f, 0, scorer.transform).AddComponent<SpriteRenderer>()).ToArray();
        heads.spriteSheet = Enumerable.Range(0, 16).Select(i => new Sprite { name = "char_" + i }).ToArray();
        Music();
    }

    static GameObject Piece(int i)
    {
        GameObject piece = Engine.Prefab("ficha_" + i);
        piece.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
        piece.AddComponent<PlayerController>().playerID = i;
        piece.AddComponent<RotationDance>();
        piece.AddComponent<ScaleDance>();
        piece.AddComponent<ScrollDance>();
        return piece;
    }
}
