/*
 * Builds a one-lift scene through its own builder named Lift and runs Engine.Frame directly,
 * without Program's commands. The assembly attribute runs the tests one at a time, because scenes,
 * saved values, Time and Input are static and shared by both test classes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LiftTests
{
    [Fact]
    public void AnActiveLiftMovesShowsItsCoinAndIsGoneBeyondFifteen()
    {
        LiftController lift = null;
        SceneManager.builders["Lift"] = () =>
        {
            lift = new GameObject("Lift").AddComponent<LiftController>();
            lift.coin = new GameObject("Coin").transform;
            lift.coin.parent = lift.transform;
            lift.coin.gameObject.SetActive(false);
            lift.vel = 2;
            lift.active = true;
            lift.direction = false;
        };
        SceneManager.LoadScene("Lift");
        Time.timeScale = 1;
        for (int frame = 0; frame < 60; frame++) Engine.Frame();
        // Sixty frames at time scale 1 make one second; with vel 2 and direction false, the lift
        // is expected at y -2.
        Assert.Equal(-2, lift.transform.position.y, 3);
        Assert.False(lift.coin.gameObject.activeSelf);

        lift.activeCoin = true;
        Engine.Frame();
        Assert.True(lift.coin.gameObject.activeSelf);

        for (int frame = 0; frame < 6 * 60; frame++) Engine.Frame();
        Assert.NotNull(GameObject.Find("Lift"));
        for (int frame = 0; frame < 60; frame++) Engine.Frame();
        Assert.Null(GameObject.Find("Lift"));
        Assert.Null(GameObject.Find("Coin"));
    }
}
