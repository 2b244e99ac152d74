// Shared set-up for the tests: a fresh engine and data folder per test, frames run by the stand-in loop.
using System;
using System.IO;
using UnityEngine;
using Xunit;
using YatzyHost;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace YatzyTests
{
    public abstract class Harness : IDisposable
    {
        protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "yatzy-test-" + Guid.NewGuid().ToString("N"));

        protected Harness()
        {
            Directory.CreateDirectory(dataDir);
            Environment.SetEnvironmentVariable("YATZY_DATA", dataDir);
            Engine.Reset();
            GUIAdController.adShowing = false;
            UnityEngine.Random.SetSeed(7);
        }

        /// <summary>Starts the host as `dotnet run --project host` does: persistent objects and MainMenu.</summary>
        protected void Boot()
        {
            Host.Boot();
            Action<LogType, string> inner = Debug.handler;
            Debug.handler = (type, text) =>
            {
                if (type == LogType.Error || type == LogType.Exception) errors.Add(text);
                inner(type, text);
            };
        }

        /// <summary>Errors and exceptions that the game logged since Boot.</summary>
        protected readonly System.Collections.Generic.List<string> errors = new System.Collections.Generic.List<string>();

        protected static void Frames(int n) { Host.Frames(n); }

        protected static void Wait(float seconds) { Host.Wait(seconds); }

        /// <summary>Runs frames until the condition holds; fails after the given seconds of game time.</summary>
        protected static void WaitUntil(Func<bool> condition, float seconds = 60f)
        {
            for (int i = 0; i < seconds * 30 && !condition(); i++) Frames(1);
            Assert.True(condition(), "condition not reached in " + seconds + " s");
        }

        /// <summary>Runs one host command and returns what it printed.</summary>
        protected static string Run(string command)
        {
            var output = new StringWriter();
            Host.Execute(command, output);
            return output.ToString();
        }

        protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

        public virtual void Dispose()
        {
            Engine.Reset();
            try { Directory.Delete(dataDir, true); } catch (IOException) { }
        }
    }
}
