using System;
using UnityEngine;

// The start of the program: builds scene 0 and plays the commands read from standard input.
Engine.levelLoaded += index => Console.WriteLine("Scene " + index + " loaded");
Host.Start();
string line;
while ((line = Console.ReadLine()) != null)
    Host.Run(line);
