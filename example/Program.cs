// The engine's part: registers each scene's builder, loads the first scene (the login screen
// unless a scene is named), then runs the commands read from standard input, one a line. The
// PlayFab stand-in starts with the demo accounts (Accounts.cs).
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Scenes.RegisterAll();
            Accounts.Seed();
            var host = new Commands();
            host.Start(args.Length > 0 ? args[0] : "Login");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                Console.WriteLine("> " + line.Trim());
                try
                {
                    host.Run(line);
                }
                catch (Exception e)
                {
                    Console.WriteLine("! " + e.Message);
                }
            }
            return 0;
        }
    }
}
