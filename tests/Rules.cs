/*
 * Tests that check the scoring, click and shuriken rules behind the jobs, using the same helpers
 * as Jobs through its static import. Each test starts the game, acts through Score, taps or
 * tosses, advances time, and checks HUD text, private Score fields or positions.
 */
using UnityEngine;
using Xunit;
using static Jobs;

/// <summary>The rules the jobs rest on, where a job's test does not already catch them.</summary>
public class Rules
{
    [Fact]
    public void ScoreCountsEvasionsStreaksAndDeaths()
    {
        Player local = Start();
        Score score = local.GetComponent<Score>();
        score.Evade();
        score.Evade();
        for (int i = 0; i < 3; i++)
        {
            score.Hit();
            Engine.Frame();
        }
        Assert.Equal("Score: 15", Hud(local).score.text);    // (1 + 2 x 1) + (1 + 2 x 2) + (1 + 2 x 3)
        score.Die();
        Engine.Frame();
        Assert.Equal("Score: 7", Hud(local).score.text);
        // Dying resets the current streak to 0 but keeps the longest streak at 3.
        Assert.Equal(3, Field<int>(score, "longestStreak"));
        Assert.Equal(0, Field<int>(score, "streak"));
        // Ten more hits bring a new streak of 10, which produces the top broadcast.
        for (int i = 0; i < 10; i++)
        {
            score.Hit();
            Engine.Frame();
        }
        Assert.Equal("Player(Clone) is beyond godlike", Hud(local).broadcastInfo.text);
    }

    [Fact]
    public void ClicksOutsideOnThePlayerAndOnButtons()
    {
        Player local = Start();
        Click(2.5f, 0.5f);
        Program.Seconds(1);
        // A tap at x 20 lies outside the map and is ignored.
        Click(20, 0.5f);
        Program.Seconds(0.5f);
        At(2.5f, 0.5f, local.transform);    // outside the map: nothing
        Click(-1, 0.5f);
        Program.Seconds(0.5f);
        // A tap on the player's own position stops the walk begun toward x -1, leaving it near x
        // 1.
        Click(local.transform.position.x, 0.5f);
        Program.Seconds(0.5f);
        Assert.InRange(local.transform.position.x, 0.9f, 1.1f);    // stopped
        // By now about 6.6 s have passed, beyond the roughly 6 s spawn cooldown, so the evade
        // button can work; Click's single frame is enough for each button to act.
        Program.Seconds(4);
        ButtonScaler buttons = local.playerCamera.GetComponent<ButtonScaler>();
        Click(buttons.rightTossButton.transform.position.x, buttons.rightTossButton.transform.position.y);
        Assert.True(Flying(Program.shurikens[0]));
        Click(buttons.leftEvadeButton.transform.position.x, buttons.leftEvadeButton.transform.position.y);
        Assert.True(local.IsEvasion());
    }

    [Fact]
    public void ShurikenSparesItsThrowerAndEvadingTargets()
    {
        Player local = Start();
        Click(2.5f, 0);
        Program.Seconds(2);    // past the spawn evasion
        local.Toss();
        Engine.Frame();
        // The thrower steps into its own shuriken's path and is not hurt.
        local.transform.position = new Vector2(3.5f, 0);    // steps into its own shuriken's flight
        Program.Seconds(0.3f);
        Assert.Equal("Death: 0", Hud(local).deaths.text);
        Player guest = Join(-1, 0);    // in its spawn evasion
        local.TossInDirection(new Vector2(-1, 0));
        Program.Seconds(1);
        // The evading guest is spared: the shuriken counts an evasion for it, not a death, and
        // gives the thrower no hit.
        Assert.Equal(1, Field<int>(guest.GetComponent<Score>(), "evasions"));
        Assert.Equal(0, Field<int>(guest.GetComponent<Score>(), "deaths"));
        Assert.Equal("Hit: 0", Hud(local).hits.text);
    }
}
