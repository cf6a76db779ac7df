/*
 * Drives the loaded MainScene from text commands and renders its state as text. The constructor
 * resets the engine, sets the save folder and screen size, loads the scene and runs one second. Do
 * turns a command into an EasyTouch touch or drag, a pause or a quit, then runs another second and
 * returns Screen's text. Screen reads GameManager's fields: home or game view, grid, queue, then
 * each open popup with its tappable buttons and enabled texts.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using HedgehogTeam.EasyTouch;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The console's part, shared by the program and the tests: loads MainScene, takes the typed
/// commands (tap, drag, wait, background, foreground, quit) as touches and app events, runs one
/// second of frames after each, and prints what the screen shows.
/// </summary>
public class Session
{
    public Session(string dataPath, int width = 1080, int height = 1920)
    {
        Engine.Reset();
        Application.persistentDataPath = dataPath;
        UnityEngine.Screen.width = width;
        UnityEngine.Screen.height = height;
        SceneManager.Register("MainScene", MainScene.Build);
        SceneManager.LoadScene("MainScene");
        // One second of frames lets the scene's scripts start before the first screen is printed.
        Engine.Run(1);
    }

    public string Do(string line)
    {
        // Commands are words separated by spaces, such as "drag NextRingSlot_1 GridCell" or "wait
        // 2.5".
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string error = null;
        switch (words[0])
        {
            case "tap":
                var target = Find(words[1]);
                if (target == null) error = "nothing to tap named " + words[1];
                else EasyTouch.Touch(target.transform.position);
                break;
            case "drag":
                error = Drag(words[1], words[2]);
                break;
            case "wait":
                // InvariantCulture, so "0.5" parses the same under any locale.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "background":
            case "foreground":
                Engine.Pause(words[0] == "background");
                break;
            case "quit":
                Engine.Quit();
                // Returns empty text and runs no frames.
                return "";
            default:
                error = "unknown command " + words[0];
                break;
        }
        // On error no frames run and the screen is not printed again.
        if (error != null) return error + "\n";
        Engine.Run(1);
        return Screen();
    }

    /// <summary>
    /// Only objects active in the hierarchy count, so a button in a hidden popup cannot be tapped;
    /// among several active objects of one name, the first in Engine.Objects wins.
    /// </summary>
    static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

    // Presses on the piece, moves it until its centre lies over the target, runs a few frames there
    // and releases it. A slot name means the ring in that slot.
    static string Drag(string name, string targetName)
    {
        var piece = Find(name);
        // A slot holds its ring as a child, so the ring itself is dragged; an empty slot gives
        // null and the error below.
        if (piece != null && name.StartsWith("NextRingSlot_")) piece = piece.GetComponentInChildren<RingObjectController>()?.gameObject;
        var target = Find(targetName);
        if (piece == null || target == null) return $"cannot drag {name} to {targetName}";
        Vector2 touch = piece.transform.position;
        EasyTouch.BeginDrag(touch);
        Engine.Frame(1f / 30);
        for (int i = 0; i < 2; i++)
        {
            // Each step adds the gap still left between target and piece; a piece at (0, -3.6) and
            // a target at (1, 2) move the touch by (1, 5.6), and the second step covers whatever
            // gap remains once the piece has followed.
            touch = touch + ((Vector2)target.transform.position - (Vector2)piece.transform.position);
            EasyTouch.DragTo(touch);
            Engine.Frame(1f / 30);
        }
        Engine.Run(0.2f);
        EasyTouch.EndDrag();
        return null;
    }

    public string Screen()
    {
        var gm = GameManager.instance;
        var text = new StringBuilder();
        // Home's activeSelf chooses between the home and the game view.
        if (gm.home.activeSelf)
        {
            var ui = gm.homeDisplay;
            text.AppendLine($"HOME  best {ui.highestScoreValue.text}  coins {ui.totalCoinsValue.text}  {(ui.ominoLogoHD.activeSelf ? "HD logo" : "logo")}");
            text.AppendLine("  buttons: " + Buttons(gm.home));
        }
        else
        {
            var box = gm.giftBoxController;
            var gift = box.GetComponentInChildren<GiftController>();
            // A gift inside the box is named; otherwise the Animator's isActive flag gives "lit"
            // or "off".
            string boxState = gift != null ? "gift " + gift.gameObject.name : box.GetComponent<Animator>().GetBool("isActive") ? "lit" : "off";
            if (box.tutorHand.activeSelf) boxState += ", hand";
            text.AppendLine($"GAME  score {gm.scoreText.text}  best {gm.maximumScoreText.text}  coins {gm.coinCountText.text}  trash {gm.trashPriceText.text}");
            text.AppendLine($"  gift meter {gm.giftScore}/{gm.giftTotal}  box {boxState}{(gm.tutorial.tutorHand.activeSelf ? "  tutorial hand" : "")}");
            // Rows print from gridHeigth - 1 down to 0, so row 0 is at the bottom and empty cells
            // show "..".
            for (int y = gm.gridHeigth - 1; y >= 0; y--)
            {
                text.Append("  " + y + " |");
                for (int x = 0; x < gm.gridWidth; x++)
                    text.Append(" " + Ring(gm.grids2D[x, y].GetComponentInChildren<RingObjectController>(), ".."));
                text.AppendLine();
            }
            text.AppendLine("  queue: " + string.Join(" ", Enumerable.Range(1, 3).Select(i => Ring(gm.nextRingTransform[i].GetComponentInChildren<RingObjectController>(), "--"))));
            string game = Buttons(gm.pauseButton);
            if (game.Length > 0) text.AppendLine("  buttons: " + game);
        }
        var popups = Find("Popups");
        // Every active direct child of Popups except the shared layer.
        foreach (var popup in Enumerable.Range(0, popups.transform.childCount).Select(i => popups.transform.GetChild(i).gameObject).Where(p => p.activeSelf && p.name != "TransparentLayer"))
        {
            text.AppendLine($"[{popup.name}]  buttons: {Buttons(popup)}");
            var texts = popup.GetComponentsInChildren<TextMeshPro>().Where(t => t.enabled).Select(t => t.gameObject.name + ": " + t.text);
            text.AppendLine("  " + string.Join("  ", texts));
        }
        return text.ToString();
    }

    // The buttons that can be tapped: active, with their collider enabled.
    static string Buttons(GameObject root) => string.Join(" ", root.GetComponentsInChildren<Button>()
        .Where(b => b.gameObject.GetComponents<Collider2D>().All(c => c.enabled)).Select(b => b.gameObject.name));

    // A ring as its inner and outer colour letters, read from its renderers.
    static string Ring(RingObjectController ring, string none)
    {
        if (ring == null) return none;
        // Inner letter first, so a blue circle inside a transparent ring prints "B-".
        return Letter(ring.innerCircleRend.color) + Letter(ring.outerRingRend.color);
    }

    static string Letter(Color color)
    {
        var colors = GameManager.instance.colorArray;
        // A colour matches when its summed r, g, b and a differences stay under 0.01; (0, 0, 1, 1)
        // matches index 1 and prints "B", and a colour matching none prints "?".
        int index = Array.FindIndex(colors, c => Math.Abs(c.r - color.r) + Math.Abs(c.g - color.g) + Math.Abs(c.b - color.b) + Math.Abs(c.a - color.a) < 0.01f);
        return index < 0 ? "?" : "-BGROY"[index].ToString();
    }
}
