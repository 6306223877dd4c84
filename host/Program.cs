// The start: builds the main scene, runs the frame loop and takes typed input from standard input.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        BlockingCollection<string> input = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                input.Add(line);
            }
            input.Add("quit");
        }) { IsBackground = true }.Start();

        MainScene.Build();
        while (!Application.quitRequested)
        {
            Engine.Frame(1f / 30f);
            if (input.TryTake(out string line, 33))
            {
                Console.Write(Commands.Run(line));
            }
        }
    }
}
