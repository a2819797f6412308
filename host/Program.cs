// The host's part of the start, as Unity would do it: the scene "Login" is active, the game's UI
// root is created, and stdin/stdout go to the text front end (the stand-in for screen and hands).
using System;
using UnityEngine;

static class Program
{
    static void Main()
    {
        EngineLoop.Reset(); // fresh engine stand-in, active scene "Login"
        GameUI.GameUIManager root = GameUI.UISingletonBase<GameUI.GameUIManager>.Instance;
        EngineLoop.Frame();
        TextFrontEnd.Run(Console.In, Console.Out);
    }
}
