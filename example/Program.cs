using System;

// Plays the submarine scene from typed commands, one a line: click X Y, space, wait S.
var scene = new SubmarineScene();
Console.Write(scene.State());
string line;
while((line = Console.ReadLine()) != null)
	Console.Write(scene.Command(line));
