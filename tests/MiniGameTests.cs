/*
 * Tests run the mini game scene through Host commands, with the constructor seeding Random with 3,
 * running 50 frames and then stopping the red, white and shield cells at fixed spots. Pointer
 * commands aim at a cell by turning its world position into screen coordinates through the game's
 * camera, so each click lands where the cell is drawn. Do fails a test on any reply containing
 * "can't".
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The mini game scene as the example builds it, with the cells held still at set spots.</summary>
public class MiniGameTests
{
    readonly Host host = new Host();
    MiniGame game => host.game;

    public MiniGameTests()
    {
        UnityEngine.Random.InitState(3);
        Do("scene minigame", "frames 50");
        Place("red", new Vector3(-3, 0, 0), new Vector3(0, 0, 3), new Vector3(3, 0, 0));
        Place("white", new Vector3(0, 0, -4));
        Place("shield", new Vector3(0, 0, -2));
    }

    static CellBehavior[] Cells(string name) =>
        Object.FindObjectsOfType<CellBehavior>().Where(c => c.gameObject.name == name).ToArray();

    static void Place(string name, params Vector3[] spots)
    {
        // Every cell with the name is moved, so spots must hold at least as many positions as
        // there are such cells or the indexing fails; extra spots go unused.
        var cells = Cells(name);
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i].setstopMoving(true);
            cells[i].transform.position = spots[i];
        }
    }

    void Do(params string[] lines)
    {
        foreach (var line in lines) Assert.DoesNotContain("can't", host.Do(line));
    }

    string At(CellBehavior cell)
    {
        var p = game.cam.WorldToScreenPoint(cell.transform.position);
        return $"{p.x} {p.y}";
    }

    void LinkReds(string how = "click")
    {
        foreach (var cell in Cells("red")) Do($"{how} {At(cell)}");
    }

    [Fact]
    public void LinkingEveryCellCompletesHalfASecondLater()
    {
        Assert.Equal(0.82f, game.cam.rect.width, 2);
        var shield = (VaccineBehaviour)Cells("shield")[0];
        shield.touchable = true;
        Cells("white")[0].setstopMoving(false);
        Do($"touch {At(shield)}", "click 5 5");
        LinkReds();
        // The shield and three reds make 4 touched cells, joined by 3 Bridge objects with one
        // sound each; completion comes between 23 and 25 frames later, and the white cell, though
        // set moving, has not moved by then.
        Assert.Equal(4, game.getTouched_Cell());
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Bridge").Length);
        Assert.Equal(4, game.source.oneShots);
        Assert.Equal(Color.cyan, Cells("red")[0].GetComponent<SpriteRenderer>().color);
        var white = Cells("white")[0].transform.position;
        Do("frames 23");
        Assert.Equal(white, Cells("white")[0].transform.position);
        Assert.False(game.getMini_Game_Complete());
        Do("frames 2");
        Assert.True(game.getMini_Game_Complete());
        Assert.False(game.getMini_Game_Failed());
    }

    [Fact]
    public void AShieldLinksOnlyWhileTouchableAndATapCountsOnce()
    {
        var shield = (VaccineBehaviour)Cells("shield")[0];
        shield.touchable = false;
        Do($"click {At(shield)}");
        Assert.Equal(0, game.getTouched_Cell());
        var red = Cells("red")[0];
        var p = game.cam.WorldToScreenPoint(red.transform.position);
        // A began touch and a click on the same red cell in one step count as a single touch.
        Input.touches.Add(new Touch { position = new Vector2(p.x, p.y), phase = TouchPhase.Began });
        Do($"click {At(red)}");
        Assert.Equal(1, game.getTouched_Cell());
        Assert.Equal(1, game.touched_rbc);
    }

    [Fact]
    public void AWhiteCellOnALineFailsOnceAndTheEffectsGoAfterTwoAndAHalfSeconds()
    {
        // reds[0] and reds[1] sit at (-3, 0, 0) and (0, 0, 3), whose midpoint (-1.5, 0, 1.5) is
        // where the white cell now is, so the line between them crosses it.
        Place("white", new Vector3(-1.5f, 0, 1.5f));
        var reds = Cells("red");
        Do($"click {At(reds[0])}", $"click {At(reds[1])}", "frames 1");
        Assert.True(game.getMini_Game_Failed());
        Assert.Equal(0, game.getTouched_Cell());
        Assert.Empty(GameObject.FindGameObjectsWithTag("Bridge"));
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("CellParticle").Length);
        // The two effects outlast 120 frames and are gone by 130.
        Do("frames 120");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("CellParticle").Length);
        Do("frames 10");
        Assert.Empty(GameObject.FindGameObjectsWithTag("CellParticle"));
    }

    [Fact]
    public void AFailureInsideTheWinWaitStopsTheWin()
    {
        // (1.5, 0, 1.5) is the midpoint of the second and third reds, so the last link crosses the
        // white cell after all 4 cells are touched.
        Place("white", new Vector3(1.5f, 0, 1.5f));
        var shield = (VaccineBehaviour)Cells("shield")[0];
        shield.touchable = true;
        Do($"click {At(shield)}");
        LinkReds();
        Assert.Equal(4, game.getTouched_Cell());
        Do("frames 30");
        Assert.True(game.getMini_Game_Failed());
        Assert.False(game.getMini_Game_Complete());
    }

    [Fact]
    public void OtherScriptsAddCellsAndStopTheGame()
    {
        Do("add red 2", "add white 1");
        // The fifth red, added by the command, starts away from the origin and has moved one frame
        // later.
        var spread = Cells("red")[4].transform.position;
        Do("frames 1");
        Assert.True(spread.magnitude > 0 && Vector3.Distance(spread, Cells("red")[4].transform.position) > 0);
        Assert.Equal(5, game.getRed_Cell());
        Place("red", new Vector3(-3, 0, 0), new Vector3(0, 0, 3), new Vector3(3, 0, 0), new Vector3(3, 0, 3), new Vector3(-3, 0, 3));
        Place("white", new Vector3(0, 0, -4), new Vector3(0, 0, -4));
        LinkReds();
        // Unlike in the first test, 30 frames with every red linked give no completion here; the
        // stop command followed by 25 frames does.
        Do("frames 30");
        Assert.Equal(5, game.getTouched_Cell());
        Assert.False(game.getMini_Game_Complete());
        Do("stop", "frames 25");
        Assert.True(game.getMini_Game_Complete());
    }
}
