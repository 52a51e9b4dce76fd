using System.Text;
using UnityEngine;

/// <summary>The game started as the player program starts it, driven by its typed commands.</summary>
public abstract class PlayerSession : FreshStart
{
    private readonly StringBuilder output = new StringBuilder();

    protected PlayerSession()
    {
        Engine.Output = line => output.AppendLine(line);
        Scenes.Start(1);
    }

    /// <summary>Runs the commands and gives what they printed.</summary>
    protected string Run(params string[] commands)
    {
        output.Clear();
        foreach (string command in commands) Commands.Run(command);
        return output.ToString();
    }

    protected static string Screen() => Commands.Show();
}
