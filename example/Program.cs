// The start: one frame of 0.3 s, the default moveInterval, for each line of standard input.
using System;
using System.Linq;
using UnityEngine;

Host host = new Host();
host.Start();
Console.WriteLine($"Apples: {Apples()}");
string line;
while ((line = Console.ReadLine()) != null)
{
    host.Step(line, 0.3f);
    Console.WriteLine($"Head: {Cell(host.snake.transform.position)}  Apples: {Apples()}");
}

string Apples() => string.Join(" ", host.Apples.Select(apple => Cell(apple.position)));

// Adding 0 prints a rounded -0 as 0
static string Cell(Vector3 position) => $"({position.x + 0f}, {position.y + 0f})";
