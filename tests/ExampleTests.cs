/*
 * Runs the built example as a child process, writes a script of actions to its standard input and
 * checks the printed screens. Play splits the output on the echoed "\n> ", so after[0] is the
 * start screen and after[i] is what follows action i. The four tests cover sign-up, refused input,
 * the language popup and page turning.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Xunit;

public class ExampleTests {
    static string[] Play (string actions) {
        Process example = Process.Start(new ProcessStartInfo("dotnet", typeof(MailChimpUI).Assembly.Location) {
            RedirectStandardInput = true, RedirectStandardOutput = true });
        example.StandardInput.Write(actions);
        example.StandardInput.Close();
        return example.StandardOutput.ReadToEnd().Split("\n> ");
    }

    [Fact]
    public void SignUpJoinsTheListThenKnowsTheAddress () {
        // The forty 0.02 s waits cut the time after the reply into small chunks, so one chunk
        // holds the screen just before LoadLevel Page1; the second Sign Up! sends the same address
        // again.
        string[] after = Play("First Name=Ada\nLast Name=Lovelace\nEmail=ada@example.org\nSign Up!\nwait 2.9\n"
            + string.Concat(Enumerable.Repeat("wait 0.02\n", 40)) + "Sign Up!\nwait 1\n");
        Assert.Contains("screen: Sit Tight", after[4]);
        Assert.Contains("screen: You are awesome", after[Array.FindIndex(after, s => s.Contains("LoadLevel Page1")) - 1]);
        Assert.Contains("screen: According to our records", after[^1]);
    }

    [Fact]
    public void EmptyFieldSendsNothingAndRefusedAddressIsReported () {
        string[] after = Play("First Name=Ada\nSign Up!\nwait 3.2\nLast Name=Lovelace\nEmail=a@\nSign Up!\nwait 1\n");
        Assert.Contains("screen: There seems to be a problem", after[2]);
        Assert.Contains("screen: Register to Receive Updates | First Name | [Ada]", after[3]);
        Assert.DoesNotContain("MailChimp API", after[2] + after[3]);
        Assert.Contains("screen: There was a problem with your submission", after[7]);
    }

    [Fact]
    public void LanguagePopupListsTheLanguagesAndSwitches () {
        string[] after = Play("language Deutsch\n");
        Assert.Contains("popup: English, Deutsch, Français [English], language English", after[0]);
        Assert.Contains("[Deutsch], language Deutsch", after[1]);
    }

    [Fact]
    public void NextTurnsThePageOnceEveryPieceIsPlaced () {
        string[] after = Play("drag sun\nnext\ndrag tree\nnext\nnext\nwait 2\n");
        // xUnit's EndsWith takes the expected end first: with only the sun placed, "next" leaves
        // the output as it was at the start.
        Assert.EndsWith(after[0], after[2]);
        Assert.Contains("LoadLevelAdditive Page2\nAudioSource plays page2\n", after[4]);
        Assert.Contains("page: Page1 at z -0.5, level 2, Forward True", after[5]);
        Assert.Contains("page: Page1 destroyed", after[6]);
    }
}
