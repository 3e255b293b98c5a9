// The example: the host that does the engine's part. It starts the game on its Cover scene and
// reads commands from standard input, one a line, until `quit`, the game quits, or the input ends.
using System;
using UnityEngine;

Shell.Boot();
Console.WriteLine("Cover scene. Commands: click OBJECT METHOD [ARG], wait S, drive X Z [YAW], key K, drag DX, show, quit");
string line;
while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    Console.WriteLine(Shell.Run(line));
    if (line.Trim() == "quit") break;
}
