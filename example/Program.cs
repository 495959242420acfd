// The start: loads SceneMenu, then runs frames of 1/60 s on the commands read from standard input.
using System;

Scenes.Register();
Commands.Open();
for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
{
    Console.Write(Commands.Run(line));
}
