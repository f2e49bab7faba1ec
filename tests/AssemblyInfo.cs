using System;
using System.IO;
using System.Runtime.CompilerServices;

// The engine stand-in is one static world: tests run one at a time, with their saves in a fresh folder.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
    [ModuleInitializer]
    internal static void Init()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA", dir);
    }
}
