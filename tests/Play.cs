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

        public Play(string scene) : this(scene, null) { }

        /// <summary>setup runs once the scene is loaded and awake, before its first frame (as a
        /// test's input data).</summary>
        public Play(string scene, Action setup)
        {
            EngineHost.Reset();
            PlayFab.PlayFabServerState.Reset();
            Example.MenuData.Reset();
            PixelCrushers.DialogueSystem.Lua.Reset();
            Example.Scenes.RegisterAll();
            Example.Accounts.Seed();
            Console.SetOut(log);
            if (setup == null)
            {
                commands.Start(scene);
                return;
            }
            EngineHost.LoadFirstScene(scene);
            setup();
            EngineHost.RunFrame();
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
