/*
 * Plays the board scene through Host. Board sets the language, player count, ids and seed 2, loads
 * scene 4, waits for start-up, and then caches the GameController on Tablero and the main camera's
 * CamController for the test to use. Put jumps the current piece to a cell and records it in
 * DataMover. Roll clicks the dice and steps 300 frames. Dismiss taps away the cell card. The
 * checks compare piece positions with cell objects, the card texts, DataMover positions, weather
 * objects and camera limits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests
{
    /// <summary>
    /// Both fields are set only by Board, so every test calls Board first.
    /// </summary>
    GameController g;
    CamController cam;

    void Board(string lang, params int[] ids)
    {
        Host.Start();
        PlayerPrefs.SetString("LangSuffix", lang);
        GameData.players = ids.Length;
        GameData.playerIds = ids;
        Random.seed = 2;
        Engine.LoadLevel(4);
        Host.Wait(12.5f);
        g = GameObject.Find("Tablero").GetComponent<GameController>();
        cam = Camera.main.GetComponent<CamController>();
    }

    static string Text(string name) => Engine.FindAny(name).GetComponent<TextMesh>().text;
    static Vector3 Pos(string name) => GameObject.Find(name).transform.position;
    /// <summary>
    /// Passes when the points are within 1e-3 world units, and shows both vectors on failure.
    /// </summary>
    static void Near(Vector3 a, Vector3 b) => Assert.True((a - b).magnitude < 1e-3, a + " vs " + b);

    void Put(int cell)
    {
        // 104 matches the cell count that MissionTests expects. ChangePosition keeps DataMover in
        // step with the piece, so later position checks agree.
        g.actPlayer.SetWantedCasilla(cell, 104);
        g.actPlayer.Move(true);
        DataMover.dataMover.ChangePosition(cell);
    }

    // Rolls (5 + 0 unless random) and counts the frames of the next 10 s on which seen holds.
    int Roll(System.Func<bool> seen = null, bool random = false)
    {
        g.dadosTrucados = !random;
        Host.Run("click dados");
        // Count forces the query, so all 300 frames always run. Each frame is stepped before seen
        // is checked, and a null seen yields 0.
        return Enumerable.Range(0, 300).Count(i => { Host.Frames(1); return seen != null && seen(); });
    }

    static void Dismiss(float wait = 3)
    {
        Host.Run("press 10 10");
        Host.Run("release");
        Host.Wait(wait);
    }

    [Fact]
    public void TurnPlacesRollsMovesShowsTheCardAndPassesOn()
    {
        Board("es", 2, 5);
        Bounds start = GameObject.Find("StartArea").renderer.bounds;
        // Both pieces start inside the x and z extent of StartArea.
        foreach (var p in new[] { Pos("ficha_2(Clone)"), Pos("ficha_5(Clone)") })
        {
            Assert.InRange(p.x, start.min.x, start.max.x);
            Assert.InRange(p.z, start.min.z, start.max.z);
        }
        g.dadosTrucados = true;
        Host.Run("click dados");
        // Steps up to 300 frames, until the card appears.
        for (int i = 0; i < 300 && !GameObject.Find("casImageBack"); i++) Host.Frames(1);
        Dismiss(); // too soon: ignored
        Near(Pos("casilla_5"), Pos("ficha_2(Clone)"));
        Assert.Equal("Elige", Text("casImageTitle"));
        Assert.Equal("Elige quién bebe.", Text("casImageText"));
        Assert.Equal(" Casilla 5", Text("ToDoText"));
        Dismiss();
        // The next turn belongs to playerID 5, which the text shows one-based as Jugador 6.
        Assert.Equal(" Te toca Jugador 6", Text("ToDoText"));
        Assert.False(GameObject.Find("casImageBack"));
        Assert.Equal(5, g.actPlayer.playerID);
    }

    [Fact]
    public void DiceReachEveryFaceAndMoveByTheirSum()
    {
        Board("es", 4);
        var dice = GameObject.Find("dados").GetComponent<Dice>();
        var faces = new System.Collections.Generic.HashSet<float>();
        for (int i = 0; i < 10 && faces.Count < 6; i++)
        {
            int from = g.actPlayer.playerCell;
            Roll(random: true);
            faces.Add(dice.wantedValues.x);
            faces.Add(dice.wantedValues.y);
            // Faces run from 0 to 5, so a move is the sum plus 2. For example, faces 2 and 4 move
            // 2 + 4 + 2 = 8 cells.
            Assert.Equal(from + dice.wantedValues.x + dice.wantedValues.y + 2, g.actPlayer.playerCell);
            Dismiss();
        }
        Assert.Equal(new float[] { 0, 1, 2, 3, 4, 5 }, faces.OrderBy(f => f));
    }

    [Theory]
    [InlineData(2, 1)]
    [InlineData(9, 2)]
    public void MoreThanEightPlayersDoubleTheDiceAndHeadsFollowTheTurn(int players, int factor)
    {
        Board("es", Enumerable.Range(3, players).ToArray());
        var dice = GameObject.Find("dados").GetComponent<Dice>();
        Assert.Equal(factor > 1, GameObject.Find("x2dice").renderer.enabled);
        Roll(random: true);
        // With 9 players the move doubles: faces 1 and 3 give 2 × (1 + 3 + 2) = 12.
        Assert.Equal(factor * (dice.wantedValues.x + dice.wantedValues.y + 2), g.actPlayer.playerCell);
        Dismiss();
        for (int i = 0; i < 6; i++)
        {
            var head = GameObject.Find("head_" + i).GetComponent<SpriteRenderer>();
            Assert.Equal(i < players, head.enabled);
            // After the turn passes, head i shows the (1 + i)th player counted cyclically. With
            // ids 3 and 4, head_0 shows char_4 and head_1 shows char_3.
            if (i < players) Assert.Equal("char_" + (3 + (1 + i) % players), head.sprite.name);
        }
    }

    [Fact]
    public void PastTheEndThePieceBouncesBack()
    {
        Board("es", 4);
        Put(99);
        // From 99 a roll of 5 passes cell 103 after four steps, and the fifth step bounces back to
        // 102.
        Assert.True(Roll(() => g.actPlayer.playerCell == 103) > 0);
        Assert.Equal(102, g.actPlayer.playerCell);
        Assert.Equal(102, DataMover.dataMover.positions[0]);
        Assert.Equal("Doble", Text("casImageTitle"));
    }

    [Fact]
    public void LandingOnAnOccupiedCellCostsOneMoreStep()
    {
        Board("es", 2, 5);
        Assert.Equal(0, Roll(() => GameObject.Find("pentaltyText")));
        Assert.Equal("+0", Text("casImagePenaltyText"));
        Dismiss();
        // The second player also rolls 5 and lands on the occupied cell 5, so the piece steps on
        // to 6 and the card shows +1.
        Assert.True(Roll(() => GameObject.Find("pentaltyText")) > 0);
        Assert.Equal(6, g.actPlayer.playerCell);
        Assert.Equal(new[] { 5, 6 }, DataMover.dataMover.positions);
        Assert.Equal("Doble", Text("casImageTitle"));
        Assert.Equal("+1", Text("casImagePenaltyText"));
    }

    [Theory]
    [InlineData(15, 35)]
    [InlineData(25, 0)]
    public void TeleportCellsSendThePieceOnWhenTheCardIsDismissed(int from, int to)
    {
        Board("es", 4);
        Put(from);
        Roll();
        // Before dismissal the piece stays on the teleport cell, 20 or 30. Dismissal sends it to
        // 35 or 0, matching the teleportTo values in MissionTests.
        Assert.Equal(from + 5, g.actPlayer.playerCell);
        Dismiss(0.5f);
        Near(Pos("casilla_" + to), g.actPlayer.transform.position);
        Assert.Equal(to, g.actPlayer.playerCell);
        Assert.Equal(to, DataMover.dataMover.positions[0]);
    }

    [Fact]
    public void WeatherAdvancesOneStageAPassThroughTheThresholds()
    {
        Board("es", 4);
        // Exactly one of the four weather objects must be active, or Single throws.
        string Sky() => new[] { "Sunny", "Cloudy", "Rainy", "Stormy" }.Single(n => GameObject.Find(n));
        Put(14);
        g.SetWeather();
        Assert.Equal("Sunny", Sky());
        Put(10);
        Roll();
        Assert.Equal("Sunny", Sky());
        Dismiss();
        // The roll lands on 15 but the sky changes only when the card is dismissed.
        Assert.Equal("Rainy", Sky());
        // Calling SetWeather directly after each Put gives the listed sky, and the jump back to
        // cell 5 leaves it Stormy.
        foreach (var (cell, sky) in new[] { (44, "Rainy"), (45, "Cloudy"), (80, "Cloudy"), (81, "Stormy"), (5, "Stormy") })
        {
            Put(cell);
            g.SetWeather();
            Assert.Equal(sky, Sky());
        }
    }

    [Theory]
    [InlineData("es", "Tu ganas!!")]
    [InlineData("en", "You win bro")]
    public void ReachingTheLastCellWinsDancesAndRestarts(string lang, string title)
    {
        Board(lang, 2, 5);
        Put(98);
        var piece = g.actPlayer.transform;
        g.dadosTrucados = true;
        Host.Run("click dados");
        for (int i = 0; i < 300 && !g.endEffect.isPlaying; i++) Host.Frames(1);
        Assert.True(g.endEffect.isPlaying);
        // Within 177 frames of the end effect the piece rises above y = 0.07, and its scale and
        // horizontal position also change.
        Assert.True(Enumerable.Range(0, 177).Count(i => { Host.Frames(1); return piece.position.y > 0.07f; }) > 0);
        Assert.NotEqual(0.05f, piece.localScale.x);
        Near(new Vector3(0.7190956f, piece.position.y, 0.2559078f), piece.position);
        Assert.NotEqual(title, Text("casImageTitle"));
        Host.Wait(0.2f);
        // The winning title appears only 0.2 s after the effect starts, in the board's language.
        Assert.Equal(title, Text("casImageTitle"));
        Host.Wait(2);
        Dismiss(0.1f);
        Assert.Equal(2, Engine.loadedLevel);
        // Clicking Map1 after the return to scene 2 reloads the board with the same two pieces.
        Host.Run("click Map1");
        Host.Frames(1);
        Assert.Equal(4, Engine.loadedLevel);
        Assert.True(GameObject.Find("ficha_2(Clone)") && GameObject.Find("ficha_5(Clone)"));
    }

    [Fact]
    public void GameSavedAndResumedWithThePlayersPickedAgainKeepsEachPieceItsCellAndTurn()
    {
        Board("es", 2, 5, 9);
        Roll();
        Dismiss();
        Host.Run("send Tablero SaveAndExit");
        foreach (var name in new[] { "char_2", "char_5", "char_9", "OK" }) Host.Run("click " + name);
        Host.Wait(1.2f);
        // The controller is fetched again because the reloaded board has a new Tablero.
        g = GameObject.Find("Tablero").GetComponent<GameController>();
        Near(Pos("casilla_5"), Pos("ficha_2(Clone)"));
        Near(Pos("casilla_0"), Pos("ficha_5(Clone)"));
        Assert.Equal(5, g.actPlayer.playerID);
        Assert.Same(g.actPlayer.transform, Camera.main.GetComponent<CamController>().target);
        Host.Wait(12.5f);
        Roll();
        // Player 5 resumes on cell 0 and rolls 5 onto cell 5, which player 2 holds, so it stops on
        // 6. Player 9 stays on 0.
        Assert.Equal(6, GameObject.Find("ficha_5(Clone)").GetComponent<PlayerController>().playerCell);
        Assert.Equal(new[] { 5, 6, 0 }, DataMover.dataMover.positions);
    }

    [Fact]
    public void CameraIsBackAfterThePanAndPansAndZoomsWithinItsLimits()
    {
        Board("es", 2, 5);
        Transform t = Camera.main.transform;
        Assert.Equal(Scenes.BoardCameraX, t.position.x, 4);
        Assert.False(cam.isLock);
        Host.Run("press 400 240");
        // A 25-pixel drag leaves the camera in place. Five 100-pixel drags move it 0.05 left, and
        // further drags stop at the −1.2 limit.
        Host.Run("move 425 240");
        Assert.Equal(Scenes.BoardCameraX, t.position.x, 4);
        for (int i = 0; i < 5; i++) Host.Run("move 500 240");
        Assert.Equal(Scenes.BoardCameraX - 0.05f, t.position.x, 4);
        for (int i = 0; i < 40; i++) Host.Run("move 500 240");
        Assert.Equal(-1.2f, t.position.x);
        Host.Run("release");
        // Each touch gives a position and a movement per finger. A −60 px swipe moves the camera
        // back from −1.2 to −0.9.
        Host.Run("touch 400 240 -60 0");
        Assert.Equal(-0.9f, t.position.x, 4);
        Host.Run("touch 400 240 0 300");
        Assert.Equal(-1f, t.position.z);
        // Fingers spreading 30 px each way zoom down to 0.4. A 60 px spread hits the floor of 0.3,
        // and a 300 px pinch hits the ceiling of 1.
        Host.Run("touch 300 240 -15 0 500 240 15 0");
        Assert.Equal(0.4f, t.position.y, 4);
        Host.Run("touch 300 240 -60 0 500 240 60 0");
        Assert.Equal(0.3f, t.position.y);
        Host.Run("touch 500 240 -300 0 300 240 300 0");
        Assert.Equal(1f, t.position.y);
        var free = new GameObject("Free").AddComponent<CamController>();
        free.CheckCamLimits();
        float z = free.transform.position.z;
        // On a CamController with no target, a second call to CheckCamLimits leaves z unchanged.
        free.CheckCamLimits();
        Assert.Equal(z, free.transform.position.z);
    }

    [Fact]
    public void CameraFollowsLocksAndReachesNewLimitsInTime()
    {
        Board("es", 2, 5);
        Transform t = Camera.main.transform, target = cam.target;
        cam.mustFollow = true;
        Host.Wait(3);
        Assert.Equal(target.position.x, t.position.x, 3);
        // The follow offset grows with height. At y = 0.4 the camera sits 0.35 + 0.2 × 0.1 / 0.5 =
        // 0.39 behind the target.
        Assert.Equal(target.position.z - 0.35f - 0.2f * (t.position.y - 0.3f) / 0.5f, t.position.z, 3);
        cam.mustFollow = false;
        cam.Lock();
        Vector3 before = t.position;
        Host.Run("touch 400 240 -60 0");
        Assert.Equal(before, t.position);
        cam.Unlock();
        Host.Run("touch 400 240 -60 0");
        Assert.NotEqual(before, t.position);

        // The arguments here are size, left, right, down and up limits, then duration. Halfway
        // through, every value lies strictly between its start and its goal.
        cam.ChangeCamera(0.6f, -2, 2, -3, 3, 1);
        Host.Wait(0.5f);
        Assert.InRange(cam.camLimitLeft, -1.99f, -1.21f);
        Assert.InRange(Camera.main.orthographicSize, 0.41f, 0.59f);
        Host.Wait(0.5f);
        Assert.Equal(new[] { -2f, 2, -3, 3, 0.6f }, new[] { cam.camLimitLeft, cam.camLimitRight, cam.camLimitDown, cam.camLimitUp, Camera.main.orthographicSize });
        cam.RestoreCamera(0.5f);
        Host.Wait(0.5f);
        Assert.Equal(new[] { -1.2f, 1.2f, -1, 1, 0.4f }, new[] { cam.camLimitLeft, cam.camLimitRight, cam.camLimitDown, cam.camLimitUp, Camera.main.orthographicSize });
    }
}
