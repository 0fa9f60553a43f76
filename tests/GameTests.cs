/*
 * Plays the game through Program.Command exactly as a script would and checks the text that wait
 * lines print, along with objects looked up by name. Most tests call StartRound, which restarts at
 * the menu, clicks Play and waits until the fighters may move, then hold sticks, press buttons and
 * wait, picking one fighter's line out with Line. Game time moves only through wait lines, so each
 * check is tied to an exact frame count.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so every test lives in this one class and they run one at a time.
public class GameTests
{
    static string Play(params string[] lines)
    {
        string screen = "";
        foreach (string line in lines)
            screen = Program.Command(line);
        return screen;
    }

    // Runs the game in short steps until the screen shows the text.
    static string WaitFor(string text)
    {
        string screen = "";
        // At most 600 steps of 3 frames, 30 s of game time; then the last screen is returned
        // unmatched and the assertions that follow report the failure.
        for (int i = 0; i < 600 && !screen.Contains(text); i++)
            screen = Play("wait 0.05");
        return screen;
    }

    static string Line(string screen, string fighter)
    {
        return screen.Split('\n').First(l => l.StartsWith(fighter));
    }

    static Player Fighter(string name)
    {
        return GameObject.Find(name).GetComponent<Player>();
    }

    static string StartRound()
    {
        Program.Start();
        // Two seconds reach the Go label, after which RoundStartsLockedThenGo shows the fighters
        // can move.
        return Play("click Play", "wait 2");
    }

    [Fact]
    public void MenuShowsCreditsPlaysAndQuits()
    {
        Program.Start();
        Assert.Contains("scene=0 credits=True", Play("click Credits", "wait 0.1"));
        Assert.Contains("scene=0 credits=False", Play("click Credits", "wait 0.1"));
        GameObject loading = GameObject.Find("Loading");
        // The loading screen is shown on the click itself, while the arena is built only at the
        // end of a later frame.
        Play("click Play");
        Assert.True(loading.activeSelf);
        Assert.Contains("scene=1", Play("wait 0.1"));
        Program.Start();
        Assert.Equal("quit\n", Play("click Quit"));
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void RoundStartsLockedThenGo()
    {
        Program.Start();
        string screen = Play("click Play", "hold Joy1 Horizontal 1", "wait 1");
        Assert.Contains("labels=Round1 ", screen);
        Assert.Contains("Joy1 at (-10.00, 0.00, 0.00)", screen);
        Assert.Contains("Joy2 at (10.00, 0.00, 0.00)", screen);
        screen = Play("wait 1");
        Assert.Contains("labels=Go ", screen);
        Assert.DoesNotContain("Joy1 at (-10.00", screen);
    }

    [Fact]
    public void StickTurnsAndMovesTheFighter()
    {
        StartRound();
        Play("hold Joy1 Horizontal -1", "wait 1");
        Player joy1 = Fighter("Joy1");
        Animator form = joy1.shapes[0].GetComponent<Animator>();
        Assert.Equal(-1, joy1.transform.forward.x, 3);
        Assert.InRange(-joy1.GetComponent<Rigidbody>().velocity.x, 13, 15);
        Assert.True(form.GetBool("Move"));
        Assert.True(joy1.shapes[0].GetComponent<VoiceSystem>().stepSound.isPlaying);
        Play("hold Joy1 Horizontal 0", "wait 0.1");
        Assert.False(form.GetBool("Move"));
    }

    [Fact]
    public void FormChangesCostPowerUntilItRunsOut()
    {
        StartRound();
        Play("press Joy1 ButtonA", "wait 0.5");
        Transform powerBar = Fighter("Joy1").powerBar.transform;
        Assert.InRange(powerBar.localScale.y, 0.8f, 0.9f);
        Assert.Contains("form 1 life 1.00 power 1.00", Line(Play("wait 3"), "Joy1"));
        for (int i = 0; i < 6; i++)
            Play("press Joy1 Button" + "XB"[i % 2], "wait 0.02");
        Assert.Contains("form 2 life 1.00 power 0.", Line(Play("press Joy1 ButtonA", "wait 0.1"), "Joy1"));
        Assert.EndsWith("form 2 life 1.00 power 0.00 wins 0 alert False nopower True", Line(Play("wait 4.5"), "Joy1"));
        Assert.EndsWith("nopower False", Line(Play("wait 0.5"), "Joy1"));
        Assert.Contains("form 1 ", Line(Play("press Joy1 ButtonA", "wait 0.1"), "Joy1"));
    }

    [Fact]
    public void WinningFormHurtsKnocksBackAndStuns()
    {
        StartRound();
        Play("press Joy1 ButtonA", "hold Joy1 Horizontal 1");
        WaitFor(" life 0.9");
        Player joy1 = Fighter("Joy1");
        Assert.True(joy1.sound_Punch.isPlaying);
        Assert.True(joy1.shapes[1].GetComponent<Animator>().GetBool("Attack"));
        Assert.NotNull(GameObject.Find("Joy1 HitEffect(Clone)"));
        // Joy2 pushes its stick up but is still at z 0 after 0.3 s while knocked past x 15; half a
        // second later it has moved up.
        string joy2 = Line(Play("hold Joy1 Horizontal 0", "hold Joy2 Vertical 1", "wait 0.3"), "Joy2");
        Assert.EndsWith("0.00, 0.00) form 0 life 0.80 power 1.00 wins 0 alert False nopower False", joy2);
        Assert.True(Fighter("Joy2").transform.position.x > 15);
        Play("wait 0.5");
        Assert.True(Fighter("Joy2").transform.position.z > 1);
    }

    /// <summary>
    /// The cycle: the same form is pushed, a target one form above the attacker (mod 3) is
    /// untouched and two above is hurt; attacker 2 against target 1 gives (2 + 2) mod 3 = 1, so
    /// hurt.
    /// </summary>
    [Theory]
    [InlineData(0, 0, "pushed")]
    [InlineData(0, 1, "untouched")]
    [InlineData(0, 2, "hurt")]
    [InlineData(1, 0, "hurt")]
    [InlineData(1, 1, "pushed")]
    [InlineData(1, 2, "untouched")]
    [InlineData(2, 0, "untouched")]
    [InlineData(2, 1, "hurt")]
    [InlineData(2, 2, "pushed")]
    public void FormCycleDecidesEachHit(int attacker, int target, string outcome)
    {
        StartRound();
        // "XAB" maps forms 0, 1 and 2 to their buttons; only Joy1 walks, right for 1.6 s, and then
        // stops.
        Play("press Joy1 Button" + "XAB"[attacker], "press Joy2 Button" + "XAB"[target], "hold Joy1 Horizontal 1", "wait 1.6", "hold Joy1 Horizontal 0");
        string joy2 = Line(Play("wait 1"), "Joy2");
        Assert.Equal(outcome == "untouched", joy2.StartsWith("Joy2 at (10.00, 0.00, 0.00)"));
        Assert.Equal(outcome == "hurt" ? "life 0.80" : "life 1.00", joy2.Substring(joy2.IndexOf("life"), 9));
    }

    [Fact]
    public void FiveHitsWinARoundAndTheNextStartsAfresh()
    {
        StartRound();
        // Joy1 stays in form 0 and Joy2 takes form 2, two above, so Joy1's hits hurt; the alert
        // shows once Joy2 is down to 0.40.
        Play("press Joy2 ButtonB", "hold Joy1 Horizontal 1");
        WaitFor("alert True");
        Assert.Contains("life 0.40 power 1.00 wins 0 alert True", Line(Play("hold Joy1 Horizontal 0", "wait 1"), "Joy2"));
        Play("hold Joy1 Horizontal 1");
        WaitFor(" life 0.3");
        // Joy2 at 20 life lands a hit, then runs into Joy1's fist while Joy1 is still stunned.
        Play("hold Joy1 Horizontal -1", "wait 0.5", "press Joy2 ButtonA", "hold Joy2 Horizontal -1", "wait 0.5", "hold Joy1 Horizontal 1");
        WaitFor("life 0.9");
        Play("press Joy2 ButtonB");
        string screen = WaitFor("Break");
        Assert.Contains("wins 1", Line(screen, "Joy1"));
        Assert.True(Fighter("Joy2").IsDead);
        Vector3 joy1 = Fighter("Joy1").transform.position;
        Play("hold Joy1 Horizontal -1", "wait 0.5", "hold Joy1 Horizontal 1", "wait 0.5");
        Assert.Equal(joy1, Fighter("Joy1").transform.position);
        // Round2 puts both fighters back at their start and in form 0.
        screen = Play("wait 3");
        Assert.Contains("Round2", screen);
        Assert.StartsWith("Joy1 at (-10.00, 0.00, 0.00) form 0 ", Line(screen, "Joy1"));
        Assert.StartsWith("Joy2 at (10.00, 0.00, 0.00) form 0 ", Line(screen, "Joy2"));
        Assert.Equal(0, Fighter("Joy2").CurrentShape);
    }

    [Fact]
    public void SpikesKillAndTheOtherWinsTheRound()
    {
        Program.Start();
        // Held right and up from (-10, 0, 0), Joy1's path runs straight through the spikes' centre
        // at (0, 0, 10).
        Play("click Play", "hold Joy1 Horizontal 1", "hold Joy1 Vertical 1");
        string screen = WaitFor("Break");
        Assert.True(Fighter("Joy1").IsDead);
        Assert.Contains("wins 1", Line(screen, "Joy2"));
        Assert.InRange(Vector3.Distance(Fighter("Joy1").transform.position, new Vector3(0, 0, 10)), 0, 3);
    }

    [Fact]
    public void ThirdRoundWinFinishesTheMatch()
    {
        Program.Start();
        // The same held stick sends Joy1 into the spikes each round, giving Joy2 three wins.
        Play("click Play", "hold Joy1 Horizontal 1", "hold Joy1 Vertical 1");
        string screen = WaitFor("Finish");
        Assert.Contains("wins 3", Line(screen, "Joy2"));
        GameSystem game = GameObject.Find("GameSystem").GetComponent<GameSystem>();
        // The Animator takes up the trigger; Finish is not set off again.
        game.FinishLabel.GetComponent<Animator>().SetBool("Appear", false);
        Assert.DoesNotContain("Finish", Play("wait 0.1"));
        GameObject loading = game.loadingScreen;
        // The arena is still loaded 3.8 s later and the menu 0.1 s after that; the arena's loading
        // screen, kept as a reference, stays shown.
        Assert.Contains("scene=1", Play("wait 3.8"));
        Assert.Contains("scene=0", Play("wait 0.1"));
        Assert.True(loading.activeSelf);
    }

    [Fact]
    public void CameraFollowsTheSpread()
    {
        Assert.Contains("camera=(0.00, 30.00, -30.00)", StartRound());
        Play("hold Joy1 Horizontal -1", "wait 3", "hold Joy1 Horizontal 0", "wait 3");
        Vector3 a = Fighter("Joy1").transform.position, b = Fighter("Joy2").transform.position;
        // The camera is expected over the fighters' midpoint, raised and pulled back by 1.3 times
        // their distance: fighters 10 apart put it 13 up and 13 back.
        float back = Vector3.Distance(a, b) * 1.3f;
        // Vector3.ToString writes two decimals, as the screen does, so the expected text matches
        // the printed one.
        Assert.Contains("camera=" + ((a + b) * 0.5f + new Vector3(0, back, -back)), Play("wait 1"));
    }
}
