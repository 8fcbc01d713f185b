/*
 * Runs the program's entry point on a fresh player, with console input and output redirected. It
 * checks the output for the screen label, the start-up interaction, the PlayFab login and the
 * location request, and checks that no exception text appears.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheStartOpensTheMainMenuAndEndsWithItsInput()
    {
        Play.Fresh();
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        // The input holds a single wait command, and Main returns once that input is used up.
        Console.SetIn(new StringReader("wait 1\n"));
        try
        {
            Program.Main(new string[0]);
        }
        finally
        {
            // The console output is restored even if Main throws.
            Console.SetOut(console);
        }
        Assert.Contains("txtSetScreen: TOÀN MÀN HÌNH", output.ToString());
        Assert.Contains("Interaction onBtnActive runs", output.ToString());
        Assert.Contains("Login Playfab Success", output.ToString());
        Assert.Contains("Web API: DetectLocation", output.ToString());
        Assert.DoesNotContain("Exception", output.ToString());
        // The singleton must be the one GameManager present in the scene.
        Assert.True(GameManager.Instance == Play.One<GameManager>());
    }
}
