using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the one static engine afresh, with a PlayerPrefs file of its own.</summary>
public abstract class FreshStart : IDisposable
{
    private readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected FreshStart()
    {
        Environment.SetEnvironmentVariable(PlayerPrefs.FileVariable, prefsFile);
        Engine.Reset(1);
    }

    public void Dispose() => File.Delete(prefsFile);
}
