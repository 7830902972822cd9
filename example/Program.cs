using System;
using UnityEngine.SceneManagement;

// The host example: loads the game's scene, then reads one action a line from standard input,
// applies it, lets 3 seconds pass and prints what the screen shows (README lists the actions).
var scene = GameScene.Load();
Console.Write(scene.Show());
string line;
while (!EngineHost.HasQuit && (line = Console.ReadLine()) != null)
{
	Console.WriteLine("> " + line);
	scene.Do(line);
	Console.Write(scene.Show());
}
