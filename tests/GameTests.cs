/*
 * Drives the snake script through the host with xUnit, one behaviour per test: spawning apples,
 * timed steps, turning, wrapping at the play area's edges, growing, eating, and running into its
 * own body. xUnit builds a new instance for each test, so each test gets its own host and its own
 * output capture. Results are read from the scene's transforms and from the console lines the
 * stub's Debug writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so that no two tests share Time, Input or the console at once
public class GameTests
{
    /// <summary>
    /// The constructor points all console writes here, so asserts can search the whole text a test
    /// has printed, Debug lines included.
    /// </summary>
    private readonly StringWriter output = new StringWriter();
    private readonly Host host = new Host();

    public GameTests()
    {
        Console.SetOut(output);
    }

    private static (float, float) Cell(Transform transform) => (transform.position.x, transform.position.y);

    private (float, float) Head() => Cell(host.snake.transform);

    // The head, then the body segments from first to tail
    private static IEnumerable<(float, float)> Snake(Host game) => game.scene.Where(child => !child.CompareTag("Apple")).Select(Cell);

    /// <summary>
    /// With no apples spawned, the host never sends a trigger, so head and body cells depend only
    /// on keys and frame lengths.
    /// </summary>
    private void StartWithoutApples()
    {
        host.Set("initialApples", 0);
        host.Start();
    }

    [Fact]
    public void StartSpawnsApplesOnWholeCellsInsideThePlayArea()
    {
        host.Start();
        Assert.Equal(5, host.Apples.Count());
        foreach (Transform apple in host.Apples)
        {
            Assert.InRange(apple.position.x, -10, 9);
            Assert.InRange(apple.position.y, -10, 9);
            // x % 1 is 0 only for whole numbers, so an apple at 2.5 would fail here.
            Assert.Equal(0, apple.position.x % 1);
            Assert.Equal(0, apple.position.y % 1);
        }

        Host unassigned = new Host();
        unassigned.Set("applePrefab", null);
        unassigned.Start();
        Assert.Empty(unassigned.Apples);
        Assert.Contains("Error: Apple prefab is not assigned!", output.ToString());

        Host oneCell = new Host();
        oneCell.Set("playAreaMin", new Vector2(0, 0));
        oneCell.Set("playAreaMax", new Vector2(1, 1));
        oneCell.Start();
        Assert.Empty(oneCell.Apples);
        Assert.Contains("Warning: Could not find free position for apple!", output.ToString());
    }

    [Fact]
    public void EachMoveIntervalTheHeadStepsOneCellAndTheBodyTrails()
    {
        StartWithoutApples();
        host.Step(" ", 0.3f);
        host.Step(" ", 0.3f);
        Assert.Equal(new[] { (2f, 0f), (1f, 0f), (0f, 0f) }, Snake(host));

        // Two half-interval frames: the first 0.15 s leaves the head at (2, 0). The second brings
        // the total to 0.3 s and steps it to (3, 0), and the tail leaves (0, 0).
        host.Step("", 0.15f);
        Assert.Equal((2f, 0f), Head());
        host.Step("", 0.15f);
        Assert.Equal(new[] { (3f, 0f), (2f, 0f), (1f, 0f) }, Snake(host));
    }

    [Fact]
    public void WasdTurnsTheSnakeButNotOntoItsOwnAxis()
    {
        StartWithoutApples();
        host.Step("w", 0.3f);
        Assert.Equal((0f, 1f), Head());
        Assert.Equal(90f, host.snake.transform.eulerAngles.z);

        // s reverses the upward heading and is expected to change nothing, so the head rises from
        // (0, 1) through (0, 2) to (0, 3).
        host.Step("s", 0.3f);
        host.Step("w", 0.3f);
        Assert.Equal((0f, 3f), Head());
        Assert.Equal(90f, host.snake.transform.eulerAngles.z);

        host.Step("A", 0.3f);
        Assert.Equal((-1f, 3f), Head());
        Assert.Equal(180f, host.snake.transform.eulerAngles.z);
        host.Step("w", 0.3f);
        Assert.Equal((-1f, 4f), Head());
        Assert.Equal(90f, host.snake.transform.eulerAngles.z);

        // Two turns within one move interval do not add up to a reverse
        host.Step("a", 0.15f);
        host.Step("s", 0.15f);
        Assert.Equal((-2f, 4f), Head());
    }

    [Fact]
    public void LeavingThePlayAreaEntersItOnTheOtherSide()
    {
        // The head is placed on the right and bottom edge before Start. One step right wraps x
        // from 9 to -10, and a step down wraps y from -10 to 9.
        host.snake.transform.position = new Vector3(9, -10, 0);
        StartWithoutApples();
        host.Step("", 0.3f);
        Assert.Equal((-10f, -10f), Head());
        host.Step("s", 0.3f);
        Assert.Equal((-10f, 9f), Head());
        host.Step("", 0.3f);
        Assert.Equal((-10f, 8f), Head());
    }

    [Fact]
    public void SpaceGrowsOneSegment()
    {
        StartWithoutApples();
        host.Step(" ", 0.3f);
        Assert.Contains("Snake grew! Total segments: 2", output.ToString());
        Assert.Equal(new[] { (1f, 0f), (0f, 0f) }, Snake(host));

        Host unassigned = new Host();
        unassigned.Set("initialApples", 0);
        unassigned.Set("bodySegmentPrefab", null);
        unassigned.Start();
        unassigned.Step(" ", 0.3f);
        Assert.Contains("Error: Body segment prefab is not assigned!", output.ToString());
        Assert.Single(Snake(unassigned));
    }

    [Fact]
    public void EatingAnAppleScoresGrowsAndSpawnsANewOne()
    {
        host.Set("initialApples", 1);
        host.Start();
        Transform apple = host.Apples.Single();
        // (1, 0) is the first cell the head enters, so Host.Step sends the trigger in that frame.
        apple.position = new Vector3(1, 0, 0);
        host.Step("", 0.3f);
        Assert.Contains("Score: 1", output.ToString());
        Assert.DoesNotContain((1f, 0f), host.Apples.Select(Cell));
        Assert.Single(host.Apples);
        Assert.Equal(2, Snake(host).Count());

        GameObject wall = new GameObject { tag = "Wall" };
        host.Send("OnTriggerEnter2D", wall.AddComponent<Collider2D>());
        Assert.DoesNotContain("Score: 2", output.ToString());
        Assert.Single(host.Apples);
        Assert.Equal(2, Snake(host).Count());
    }

    [Fact]
    public void RunningIntoTheBodyEndsTheGame()
    {
        StartWithoutApples();
        // Four spaces leave the head at (4, 0) with the body on (3, 0) down to (0, 0). Then w
        // takes the head to (4, 1) and a to (3, 1). The next s enters (3, 0), which the body still
        // holds.
        foreach (string keys in new[] { " ", " ", " ", " ", "w", "a" })
        {
            host.Step(keys, 0.3f);
        }
        Assert.DoesNotContain("Game Over!", output.ToString());

        host.Step("s", 0.3f);
        Assert.Contains("Game Over! Final Score: 0", output.ToString());
        Assert.Equal(0f, Time.timeScale);
        // With timeScale 0 the stub's deltaTime is 0, and the head is expected to stay put.
        host.Step("", 0.3f);
        Assert.Equal((3f, 0f), Head());
    }
}
