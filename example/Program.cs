// Plays the engine's part: opens a scene, takes one command a line from standard input and prints the screen.
using System;
using UnityEngine;

int scene = args.Length > 0 ? int.Parse(args[0]) : 0;
var session = new Session(scene, Console.Out);
Console.WriteLine(session.Screen());
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    if (line.Trim().Length == 0) continue;
    session.Run(line);
    Console.WriteLine(Application.quitRequested ? "application quit" : session.Screen());
}
