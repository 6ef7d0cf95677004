// The start: does the engine's part. Registers the two levels, loads the title menu (level 0) and
// hands standard input to the engine stand-in's command reader.
using System;
using UnityEngine;

Levels.Register() ;
Engine.Load(0) ;
Engine.Run(Console.In) ;
