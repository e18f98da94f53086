using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: builds the scene and reads commands, one a line, from the file named as argument or from stdin.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start();
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            Engine.Print("> " + line);
            Host.Execute(line);
        }
    }
}
