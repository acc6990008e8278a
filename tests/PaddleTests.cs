/*
 * Drives the Player paddle and the Ball through the Host harness, then checks positions, tags and
 * the forces each Rigidbody records. Each test builds its objects from BallPrefab and Paddle and
 * sets the static Ball.gameStartBall before any ball exists where the launch push matters. It then
 * moves the axis, fires or calls OnCollisionEnter directly, and steps frames before asserting.
 * Every test ends by requiring Host.Exceptions to be empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PaddleTests : GameTest
{
    /// <summary>
    /// Every ball and every half carries the "ball" tag, so FindGameObjectsWithTag counts originals
    /// and halves alike.
    /// </summary>
    static GameObject BallPrefab()
    {
        GameObject prefab = Host.Asset("Ball");
        prefab.tag = "ball";
        prefab.AddComponent<Rigidbody>();
        prefab.AddComponent<BoxCollider>();
        prefab.AddComponent<Ball>();
        return prefab;
    }

    /// <summary>
    /// The paddle gets the prefab in ballPrefab, and the split halves are expected to carry its tag
    /// and components.
    /// </summary>
    static Player Paddle(GameObject ballPrefab)
    {
        var player = new GameObject("Player").AddComponent<Player>();
        player.ballPrefab = ballPrefab;
        return player;
    }

    [Fact]
    public void PaddleFollowsTheAxisAndSplitsTheBallAboveIt()
    {
        // With the flag set, the original ball is expected to record exactly one launch push of
        // (100,0,0).
        Ball.gameStartBall = true;
        GameObject prefab = BallPrefab();
        GameObject ball = Object.Instantiate(prefab, new Vector3(2, 3, 0), Quaternion.identity);
        // Scale 2 on the original makes the later check that halves come out at Vector3.one
        // distinguishable from a copied scale.
        ball.transform.localScale = new Vector3(2, 2, 2);
        Player player = Paddle(prefab);

        Host.SetAxis("Horizontal", 1f);
        Host.Seconds(0.4f);
        Host.SetAxis("Horizontal", 0f);
        // Axis 1 held for 0.4 seconds brings the paddle from 0 to x=2, which is 5 units per
        // second, compared to three decimals.
        Assert.Equal(2f, player.transform.position.x, 3);
        Assert.Equal(new[] { new Vector3(100, 0, 0) }, ball.GetComponent<Rigidbody>().forces);

        player.OnFirePressed();
        Host.Step();
        // Unity's overloaded == reports a destroyed object as null, and destruction only lands
        // after the frame that Host.Step runs.
        Assert.True(ball == null);
        // Sorting by x, largest first, puts the right-hand half at index 0.
        GameObject[] halves = GameObject.FindGameObjectsWithTag("ball").OrderByDescending(b => b.transform.position.x).ToArray();
        Assert.Equal(2, halves.Length);
        // The halves sit 0.5 either side of the original's x=2, at the same height.
        Assert.Equal(new Vector3(2.5f, 3, 0), halves[0].transform.position);
        Assert.Equal(new Vector3(1.5f, 3, 0), halves[1].transform.position);
        Assert.All(halves, h => Assert.Equal(Vector3.one, h.transform.localScale));
        // Created with gameStartBall cleared: only the split's push, no launch push.
        Assert.Equal(new[] { new Vector3(100, 0, 0) }, halves[0].GetComponent<Rigidbody>().forces);
        Assert.Equal(new[] { new Vector3(-100, 0, 0) }, halves[1].GetComponent<Rigidbody>().forces);

        var wall = new GameObject("LeftWall") { tag = "leftWall" };
        Host.Call(halves[1].GetComponent<Ball>(), "OnCollisionEnter", new Collision(wall));
        // Hitting the left wall appends (300,0,0), a push to the right, away from that wall.
        Assert.Equal(new Vector3(300, 0, 0), halves[1].GetComponent<Rigidbody>().forces.Last());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void EachWallPushesBackAwayFromItselfAndOtherTagsAddNothing()
    {
        // With the flag cleared there is no launch push, so the force list holds only the five
        // collision entries in order.
        Ball.gameStartBall = false;
        Ball ball = Object.Instantiate(BallPrefab()).GetComponent<Ball>();
        // One frame lets the new ball initialise before collisions are sent to it.
        Host.Step();
        foreach (string tag in new[] { "leftWall", "rightWall", "downWall", "upWall", "ball" })
            Host.Call(ball, "OnCollisionEnter", new Collision(new GameObject(tag) { tag = tag }));

        // leftWall pushes +300 x, rightWall -300 x, downWall +450 y and upWall -450 y. A ball tag
        // still appends an entry, but it is Vector3.zero.
        Assert.Equal(new[] { new Vector3(300, 0, 0), new Vector3(-300, 0, 0), new Vector3(0, 450, 0), new Vector3(0, -450, 0), Vector3.zero },
            ball.GetComponent<Rigidbody>().forces);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void OnlyABallFirstInLineAboveThePaddleSplits()
    {
        GameObject prefab = BallPrefab();
        Player player = Paddle(prefab);
        // The ball at x=3 is not above the paddle at the origin, so firing must leave it whole.
        GameObject aside = Object.Instantiate(prefab, new Vector3(3, 3, 0), Quaternion.identity);
        player.OnFirePressed();
        Host.Step();
        Assert.True(aside != null);

        GameObject ball = Object.Instantiate(prefab, new Vector3(0, 4, 0), Quaternion.identity);
        // The collider at y=2 sits between the paddle and the ball at y=4, so the ball is not
        // first in line. The count of 2 is this ball plus the one set aside.
        new GameObject("Block", typeof(BoxCollider)).transform.position = new Vector3(0, 2, 0);
        player.OnFirePressed();
        Host.Step();
        Assert.True(ball != null);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("ball").Length);
        Assert.Empty(Host.Exceptions);
    }
}
