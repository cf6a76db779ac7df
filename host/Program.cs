/*
 * Runs the game as a console program. With "Benchmark03" as first argument it prints that sample's
 * output and stops. Otherwise it starts a Session on the given data folder and screen size, prints
 * the first screen, and feeds each typed line to the session until "quit" or the end of input.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "Benchmark03")
        {
            Console.Write(Benchmark03());
            return;
        }
        string data = "save";
        int width = 1080, height = 1920;
        // Options come in pairs, so a lone last word is skipped; "--screen 720x1280" gives width
        // 720 and height 1280.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") data = args[i + 1];
            if (args[i] == "--screen")
            {
                var size = args[i + 1].Split('x');
                width = int.Parse(size[0]);
                height = int.Parse(size[1]);
            }
        }
        var session = new Session(data, width, height);
        Console.Write(session.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            // Each command is echoed with "> " before its output, so the transcript pairs input
            // with result.
            Console.WriteLine("> " + line);
            Console.Write(session.Do(line));
            if (line == "quit") return;
        }
        // At the end of input the session still quits, without an echo.
        Console.Write(session.Do("quit"));
    }

    /// <summary>Loads a camera and two Benchmark03 objects, runs one frame and lists what they spawned.</summary>
    public static string Benchmark03()
    {
        Engine.Reset();
        // The scene holds a camera, one Benchmark03 spawning TextMeshPro objects (SpawnType 0) and
        // one spawning TextMesh objects (SpawnType 1) with a blank font.
        SceneManager.Register("Benchmark03", () =>
        {
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            new GameObject("Benchmark03 TextMeshPro").AddComponent<TMPro.Examples.Benchmark03>().SpawnType = 0;
            var meshes = new GameObject("Benchmark03 TextMesh").AddComponent<TMPro.Examples.Benchmark03>();
            meshes.SpawnType = 1;
            meshes.TheFont = new Font { name = "BlankFont" };
            meshes.TheFont.material.name = "BlankFont Material";
        });
        SceneManager.LoadScene("Benchmark03");
        Engine.Frame(1f / 30);
        Engine.Frame(1f / 30);
        var text = new System.Text.StringBuilder();
        // Every object carrying a TextMeshPro or TextMesh gets a line with its text, size,
        // alignment or anchor and colour, plus font and material names for TextMesh.
        foreach (var go in Engine.Objects)
        {
            var tmp = go.GetComponent<TextMeshPro>();
            var mesh = go.GetComponent<TextMesh>();
            if (tmp != null)
                text.AppendLine($"{go.name}: TextMeshPro \"{tmp.text}\" size {tmp.fontSize} {tmp.alignment} {tmp.color} at {go.transform.position}");
            if (mesh != null)
                text.AppendLine($"{go.name}: TextMesh \"{mesh.text}\" size {mesh.fontSize} {mesh.anchor} {mesh.color} font {mesh.font.name} material {go.GetComponent<Renderer>().sharedMaterial.name}");
        }
        return text.ToString();
    }
}
