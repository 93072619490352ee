// The start: loads the scene, then reads commands, one a line, and prints what the screens show
// after each. The ads status also goes to standard error with the game's logs.
using System;

var scene = new Scene();
Console.Write(scene.Describe());
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    var message = scene.Do(line);
    if (message != null) Console.WriteLine(message);
    Console.Write(scene.Describe());
}
