// The start: plays the game on typed input. Each line of standard input is one frame (N frames with *N) and says
// what is held in it; after each line one line of status is printed. The run ends at the end of the input, or on Exit or Quit.
using System;
using UnityEngine;

Scenes.Register();
Engine.Load("Menu");
string line;
while (!Engine.Quitting && (line = Console.ReadLine()) != null)
{
    int frames = 1;
    Input.held.Clear();
    Input.axes.Clear();
    Input.touches.Clear();
    Input.acceleration = new Vector3();
    foreach (string token in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
    {
        string[] pair = token.Split('=');
        if (token.StartsWith("*"))
        {
            frames = int.Parse(token.Substring(1));
        }
        else if (token.StartsWith("click:"))
        {
            Scenes.Click(token.Substring(6));
        }
        else if (pair[0] == "touch")
        {
            Input.touches.Add(new Touch { deltaPosition = new Vector2(0, float.Parse(pair[1])) });
        }
        else if (pair[0] == "tilt")
        {
            string[] xz = pair[1].Split(',');
            Input.acceleration = new Vector3(float.Parse(xz[0]), 0, float.Parse(xz[1]));
        }
        else if (pair.Length == 2)
        {
            Input.axes[pair[0]] = float.Parse(pair[1]);
        }
        else
        {
            Input.held.Add(token);
        }
    }
    for (int i = 0; i < frames && !Engine.Quitting; ++i)
    {
        Engine.Frame();
    }
    Console.WriteLine(Engine.Quitting ? "quit" : Scenes.Status());
}
