// The host's part: plays the engine's player. Creates the first scene's object (the main controller),
// runs the frame loop for a number of frames (first argument, default 300) and quits as the engine's player does:
// the live objects are destroyed (OnDestroy runs), then it exits; the game's log is printed.
using System;
using UnityEngine;
using ZenmeNia;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 300;
        GameObject main = new GameObject("MainController");
        main.AddComponent<CocoMainController>();
        EngineLoop.RunFrames(frames);
        Debug.Log("Player: ran " + frames + " frames, scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Application.Quit();
        EngineLoop.Reset();
        return 0;
    }
}
