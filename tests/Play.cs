// Starts a scene from an empty player and runs the example's commands against it.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public sealed class Play
    {
        readonly Example.Commands commands = new Example.Commands();
        readonly StringWriter log = new StringWriter();

        public Play(string scene)
        {
            EngineHost.Reset();
            PlayFab.PlayFabServerState.Reset();
            Example.Scenes.RegisterAll();
            Console.SetOut(log);
            commands.Start(scene);
        }

        public Play Run(params string[] lines)
        {
            foreach (var line in lines) commands.Run(line);
            return this;
        }

        public string Log => log.ToString();

        public static GameObject Find(string path) => EngineHost.FindAny(path);
    }
}
