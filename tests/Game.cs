using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A game started from the host's console in a data folder of its own.</summary>
public class Game
{
    public readonly string data;
    public Session session;
    public string screen;
    /// <summary>What the stand-ins printed during the last Do.</summary>
    public string printed;

    public Game(string data = null, int width = 1080, int height = 1920)
    {
        this.data = data ?? Path.Combine(Path.GetTempPath(), "rings-" + Guid.NewGuid().ToString("N"));
        session = new Session(this.data, width, height);
        screen = session.Screen();
    }

    public static GameManager gm => GameManager.instance;

    public string Do(params string[] commands)
    {
        var console = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            foreach (var command in commands) screen = session.Do(command);
        }
        finally
        {
            Console.SetOut(console);
        }
        printed = writer.ToString();
        return screen;
    }

    public Game Relaunch() => new Game(data);

    /// <summary>A later launch: the tutorial was completed in an earlier game.</summary>
    public static Game Veteran(bool firstGame = true)
    {
        var game = new Game();
        GameController.instance.tutorialCompleted = true;
        GameController.instance.firstGame = firstGame;
        SaveLoadManager.SetPlayerInfo();
        return game.Relaunch();
    }

    /// <summary>A started game whose board holds just these rings {x, y, inner, outer}, and whose
    /// first queued ring has these colours.</summary>
    public static Game Board(int queuedInner, int queuedOuter, params int[][] rings)
    {
        var game = Veteran();
        game.Do("tap Play");
        foreach (var ring in gm.ringsOnBoard.ToList())
        {
            ring.RemoveRingObjectFromBoard();
            ring.DestroyRingObject();
        }
        foreach (var r in rings) gm.InstantiateRingObject(r[0], r[1], r[2], r[3]);
        UnityEngine.Object.Destroy(gm.nextRing[1]);
        gm.InstantiateNextRing(1, queuedInner, queuedOuter);
        game.Do("wait 0");
        return game;
    }

    /// <summary>A started game with a board full but for (4,4), no three alike in a line, and a red
    /// ring queued for that cell; no gift waiting and no free unlock.</summary>
    public static Game FullBoard()
    {
        var rings = Enumerable.Range(0, 24).Select(i => new[] { i % 5, i / 5, 0, (i % 5 + 2 * (i / 5)) % 5 + 1 }).ToArray();
        var game = Board(0, 3, rings);
        gm.giftBoxController.giftUnlockIsFree = false;
        return game;
    }

    public static string Cell(int x, int y)
    {
        var ring = gm.ringsOnBoard2D[x, y];
        return ring == null ? ".." : "" + "-BGROY"[ring.innerCircleColor] + "-BGROY"[ring.outerRingColor];
    }

    public static string Queue() => string.Join(" ", Enumerable.Range(1, 3).Select(i =>
    {
        var ring = gm.nextRing[i].GetComponent<RingObjectController>();
        return "" + "-BGROY"[ring.innerCircleColor] + "-BGROY"[ring.outerRingColor];
    }));
}
