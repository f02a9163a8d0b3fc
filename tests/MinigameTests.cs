/*
 * Plays each repair minigame through its controller inputs. Open loads a minigame scene beside the
 * running game through OnStartRepair. Steer and Route turn target positions into axis scripts for
 * Program.Run. Each test ends by checking that the minigame's scene name has left Program.Status.
 * The last test covers the whole loop from the main game: picking up Pipe, paying for it with A,
 * walking while Welding runs, and counting the built item once the minigame's won flag is set.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MinigameTests
{
    // opens a minigame scene beside the game, as a build does
    static Transform Open(string scene, string piece)
    {
        Game.Begin();
        // Picks the repairable whose MinigameScene matches scene; the callback ignores the result.
        UIManager.Instance.Minigames.OnStartRepair(new[] { Scenes.Radio, Scenes.Pipe, Scenes.Scope }.Single(r => r.MinigameScene == scene), won => { });
        Program.Run("");
        return GameObject.Find(piece).transform;
    }

    // the right stick, one axis at a time, until the piece stands at x, z
    static void Steer(Transform piece, float x, float z)
    {
        // Tries at most 100 runs and stops once the piece is within 0.06 of the target. Each run
        // sends a single axis set to the sign of the remaining offset, so x is corrected first and
        // z only once x is close.
        for (int i = 0; i < 100 && (piece.position - new Vector3(x, 0, z)).magnitude > 0.06f; i++)
        {
            float dx = x - piece.position.x, dz = z - piece.position.z;
            Program.Run(Mathf.Abs(dx) > 0.06f ? $"MacHorizontal={Mathf.Sign(dx)}" : $"MacVertical={Mathf.Sign(dz)}");
        }
    }

    [Fact]
    public void WiringLinksEachPinToItsMatchAndFourLinksWin()
    {
        Transform cursor = Open("Wiring", "Cursor");
        Pin[] pins = Object.FindObjectsOfType<Pin>();
        // Four distinct colours among the top pins. Each top pin needs exactly one bottom pin of
        // the same colour, since Single below throws otherwise.
        Assert.Equal(4, pins.Where(p => p.top).Select(p => p.color).Distinct().Count());
        var lines = Object.FindObjectsOfType<PinController>().Single().lines;

        foreach (Pin top in pins.Where(p => p.top).ToList())
        {
            Pin bottom = pins.Single(p => !p.top && p.color == top.color);
            // From z -30 the cursor moves up onto the top pin and back down, then across to the
            // bottom pin's x and down onto it, which links both pins. The last run moves it back
            // up before the next pair.
            Steer(cursor, top.transform.position.x, -30);
            Program.Run("25 MacVertical=1");
            Program.Run("20 MacVertical=-1");
            Steer(cursor, bottom.transform.position.x, -30);
            Program.Run("25 MacVertical=-1");
            Assert.True(top.linked && bottom.linked);
            Program.Run("20 MacVertical=1");
        }

        Assert.All(lines, l => Assert.True(l.gameObject.activeSelf));
        // Line materials are compared with the distinct pin colours as sorted lists, so each
        // colour gets exactly one line.
        Assert.Equal(pins.Select(p => p.color).OrderBy(c => c).Distinct(), lines.Select(l => l.material.name).OrderBy(c => c));
        Assert.DoesNotContain("Wiring", Program.Status());
    }

    [Fact]
    public void WeldingRunsToWallsAndStoppingOnThePathsEndWins()
    {
        Transform torch = Open("Welding", "Torch");
        WeldingGrid grid = Object.FindObjectsOfType<WeldingGrid>().Single();
        // The start cell (0, 0) and the victory cell are open; the blocks are the active
        // GameObjects in the 10 by 10 grid.
        Assert.False(grid.grid[0, 0].activeSelf);
        Assert.False(grid.grid[grid.victoryI, grid.victoryJ].activeSelf);
        // Taken before playing because winning destroys every block, and these references then
        // compare equal to null.
        var blocks = grid.grid.Cast<GameObject>().ToList();

        foreach (var (axis, cell) in Route(grid))
        {
            Program.Run(axis);
            // One input slides the torch all the way to a wall, so the loop keeps running until
            // the torch stops moving.
            for (Vector3 last = default; last != torch.position; )
            {
                last = torch.position;
                Program.Run("");
            }
            // Cell (i, j) sits at world x i - 4.5 and z j - 4.5, so cell (0, 0) is at (-4.5,
            // -4.5).
            Assert.Equal((cell.x - 4.5f, cell.y - 4.5f), (torch.position.x, torch.position.z));
        }

        Program.Run("");
        Assert.All(blocks, b => Assert.True(b == null));
        Assert.DoesNotContain("Welding", Program.Status());
    }

    // the torch's runs from the bottom-left to the path's end, found by a breadth-first search
    static IEnumerable<(string, Vector2)> Route(WeldingGrid grid)
    {
        // Maps each reachable stopping cell to the cell it was reached from and the axis input
        // used. (0, 0) is entered as its own source.
        var from = new Dictionary<(int, int), ((int, int), string)> { [(0, 0)] = ((0, 0), null) };
        var queue = new Queue<(int i, int j)>(new[] { (0, 0) });
        var moves = new[] { (1, 0, "MacHorizontal=1"), (-1, 0, "MacHorizontal=-1"), (0, 1, "MacVertical=1"), (0, -1, "MacVertical=-1") };
        while (queue.Count > 0)
        {
            var (i, j) = queue.Dequeue();
            foreach (var (di, dj, axis) in moves)
            {
                int si = i, sj = j;
                // Slides one cell at a time until the next cell would leave the 10 by 10 grid or
                // is an active block. A move with no room leaves (si, sj) at (i, j), which is
                // already in from, so it adds nothing.
                while (si + di >= 0 && si + di < 10 && sj + dj >= 0 && sj + dj < 10 && !grid.grid[si + di, sj + dj].activeSelf)
                {
                    si += di;
                    sj += dj;
                }
                // In breadth-first order a cell is first reached with the fewest slides, so any
                // later way to reach it is ignored.
                if (!from.ContainsKey((si, sj)))
                {
                    from[(si, sj)] = ((i, j), axis);
                    queue.Enqueue((si, sj));
                }
            }
        }
        var route = new List<(string, Vector2)>();
        // Walks back from the victory cell to (0, 0), inserting at the front so the slides come
        // out in playing order. A victory cell that no slide can stop on would make this lookup
        // throw KeyNotFoundException.
        for (var at = (grid.victoryI, grid.victoryJ); at != (0, 0); at = from[at].Item1)
        {
            route.Insert(0, (from[at].Item2, new Vector2(at.Item1, at.Item2)));
        }
        return route;
    }

    [Fact]
    public void KeepingTheMarkerOnTheDartingReticleWins()
    {
        Transform marker = Open("Reticle", "Marker");
        Transform reticle = GameObject.Find("Reticle").transform;
        GameObject greenBox = marker.GetComponent<ReticleController>().greenBox;
        float distance = 0;

        // Stops early once the marker is destroyed, which the loop condition detects through
        // Unity's object-to-bool check.
        for (int i = 0; i < 1000 && marker; i++)
        {
            Vector3 d = reticle.position - marker.position;
            // Largest distance of the reticle from (0, 0, 30); more than 1 shows that the reticle
            // darted around.
            distance = Mathf.Max(distance, (reticle.position - new Vector3(0, 0, 30)).magnitude);
            // Pushes the stick along the unit direction toward the reticle, and sends nothing once
            // the marker is within 0.1.
            Program.Run(d.magnitude < 0.1f ? "" : $"MacHorizontal={d.x / d.magnitude} MacVertical={d.z / d.magnitude}");
        }

        Assert.True(distance > 1);
        Assert.True(greenBox.activeSelf);
        Assert.DoesNotContain("Reticle", Program.Status());
    }

    [Fact]
    public void ABuildsTheSelectedItemThroughItsMinigameOnlyWithItsResources()
    {
        Program.Start();
        Player player = Player.Instance;
        Program.Run("40 Vertical=-1");
        var pipe = Object.FindObjectsOfType<CraftableItemSelector>().Single();
        Program.Run("MacY");

        // A with no Scrap is refused, and no Welding scene opens.
        Program.Run("MacA");
        Assert.True(pipe.GetComponent<Animator>().GetBool("CannotConsume"));
        Program.Run("30");
        Assert.DoesNotContain("Welding", Program.Status());

        // With 3 Scrap, A spends Pipe's two and loads Welding beside Main and UI. The menu is
        // closed afterwards, and the player can still walk while Welding runs.
        player.resources[Scenes.Scrap] = 3;
        Program.Run("MacA");
        Program.Run("30");
        Assert.True(pipe == null);
        Assert.Contains("scenes Main,UI,Welding", Program.Status());
        Assert.Contains("menu closed", Program.Run("MacY"));
        float z = player.transform.position.z;
        Program.Run("10 Vertical=1");
        Assert.True(player.transform.position.z > z);

        // Setting won by hand skips playing the minigame. Two runs later Welding is unloaded, one
        // Pipe is counted, and the built list shows x1.
        Minigame.Instance.won = true;
        Program.Run("2");
        Assert.Contains("scenes Main,UI |", Program.Status());
        Assert.Equal((1, 1), (player.resources[Scenes.Scrap], player.repairedItems[Scenes.Pipe]));
        Assert.Equal("x1", GameObject.Find("BuiltRepairableList").GetComponentInChildren<TextMeshProUGUI>().text);
    }
}
