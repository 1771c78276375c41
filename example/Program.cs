// The host's part of the game, which Unity plays on a device: it builds the scenes, runs frames,
// takes a player's input typed on standard input and prints what the player would see and hear.
using System;
using UnityEngine;

Scenes.Register();
Host.prefsPath = "prefs.txt";
Player player = new Player();
player.Start();
string line;
while (!Host.quit && null != (line = Console.ReadLine()) && player.Do(line))
{
}
