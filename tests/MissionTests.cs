/*
 * Loads the board in each language and reads the 104 cells of Mission.tablero. It checks the
 * language-specific names of the first and last cells, types from 0 to 2 and non-empty texts. A
 * negative teleportTo marks a cell with no teleport, so only cells 20 and 30 teleport, to 35 and
 * 0. Cell 50 carries minigame 1, and the playerPos of cell 57 equals the position of casilla_57.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests
{
    [Theory]
    [InlineData("es", "Salida", "Meta")]
    [InlineData("en", "Start", "Finish")]
    [InlineData("eu", "Irteera", "Helmuga")]
    public void EachLanguageBoardLoadsAllCellsWithTheirTypesAndTeleports(string lang, string first, string last)
    {
        Host.Start();
        PlayerPrefs.SetString("LangSuffix", lang);
        GameData.players = 2;
        GameData.playerIds = new[] { 0, 1 };
        Engine.LoadLevel(4);
        Host.Frames(1);
        Mission mission = GameObject.Find("Tablero").GetComponent<Mission>();
        Casilla[] cells = Enumerable.Range(0, 104).Select(i => (Casilla)mission.tablero[i]).ToArray();
        Assert.Equal(104, mission.casAmount);
        Assert.Equal(first, cells[0].nombre);
        Assert.Equal(last, cells[103].nombre);
        Assert.All(cells, c => Assert.InRange(c.type, 0, 2));
        Assert.All(cells, c => Assert.False(string.IsNullOrEmpty(c.text)));
        Assert.Equal(new[] { 20, 30 }, cells.Where(c => c.teleportTo >= 0).Select(c => c.id));
        Assert.Equal(new[] { 35, 0 }, cells.Where(c => c.teleportTo >= 0).Select(c => c.teleportTo));
        Assert.Equal(1, cells[50].minigame);
        Assert.Equal(GameObject.Find("casilla_57").transform.position, cells[57].playerPos);
    }
}
