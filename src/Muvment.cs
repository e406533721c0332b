using UnityEngine;
using System.Collections.Generic;

public class Muvment : MonoBehaviour
{
    [Header("Grid Settings")]
    [SerializeField] private float gridSize = 1f; // Size of each grid cell
    [SerializeField] private float moveInterval = 0.3f; // Seconds between moves
    [SerializeField] private int initialApples = 5; // Number of apples to spawn at start
    [SerializeField] private Vector2 playAreaMin = new Vector2(-10, -10); // Play area boundaries
    [SerializeField] private Vector2 playAreaMax = new Vector2(10, 10);

    [Header("Apple Settings")]
    [SerializeField] private GameObject applePrefab; // Make sure to assign this in Inspector

    [Header("Body Settings")]
    [SerializeField] private GameObject bodySegmentPrefab; // Make sure to assign this in Inspector

    public GameObject Head;
    private Vector2 direction = Vector2.right; // Initial movement direction
    private Vector2 lastDirection = Vector2.right; // Direction of the last move
    private List<Transform> bodySegments = new List<Transform>(); // Snake body segments
    private Vector2 nextPosition; // Next target position
    private float timer;
    private int score;
    private List<Vector2> occupiedPositions = new List<Vector2>(); // Track occupied positions

    void Start()
    {
        // Initialize snake
        nextPosition = transform.position;
        // The head is always index 0, so the follow and collision loops start at 1.
        bodySegments.Add(transform); // Add head as first segment
        UpdateOccupiedPositions();

        // Spawn initial apples
        for (int i = 0; i < initialApples; i++)
        {
            SpawnApple();
        }
    }

    void Update()
    {
        HandleInput();

        timer += Time.deltaTime;
        if (timer >= moveInterval)
        {
            Move();
            // This snapshot is refreshed only after a step, so apples spawned earlier use the
            // previous step's positions.
            UpdateOccupiedPositions();
            // Resetting to zero drops any overshoot past moveInterval, so steps can run slightly
            // slower than the interval.
            timer = 0f;
        }
    }

    private void HandleInput()
    {
        // Change direction based on W A S D
            if (Input.GetKeyDown(KeyCode.W) && direction != Vector2.up && lastDirection != Vector2.down)
            {
                direction = Vector2.up;
                transform.eulerAngles = new Vector3(0, 0, 90);
            }
            else if (Input.GetKeyDown(KeyCode.S) && direction != Vector2.down && lastDirection != Vector2.up)
            {
                direction = Vector2.down;
                transform.eulerAngles = new Vector3(0, 0, 270);
            }
            else if (Input.GetKeyDown(KeyCode.A) && direction != Vector2.left && lastDirection != Vector2.right)
            {
                direction = Vector2.left;
                transform.eulerAngles = new Vector3(0, 0, 180);
            }
            else if (Input.GetKeyDown(KeyCode.D) && direction != Vector2.right && lastDirection != Vector2.left)
            {
                direction = Vector2.right;
                transform.eulerAngles = new Vector3(0, 0, 0);
            }

        // Grow when space bar is pressed
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Grow();
        }
        if (CompareTag("Apple"))
        {
            Debug.Log("ffffffff");
            score++;
            Debug.Log($"Score: {score}");
            Destroy(gameObject); // Remove the apple
            Grow(); // Make the snake grow
            SpawnApple(); // Spawn new apple
        }
    }

    private void Move()
    {
        // Store old position
        Vector2 oldPosition = transform.position;

        // Move head
        nextPosition += direction * gridSize;
        lastDirection = direction;
        transform.position = nextPosition;

        // Check boundaries
        CheckBoundaries();

        // Move body segments
        for (int i = 1; i < bodySegments.Count; i++)
        {
            Vector2 currentPosition = bodySegments[i].position;
            // Each segment takes the position its predecessor held before this step, starting from
            // the head's old cell, so the body trails one cell behind.
            bodySegments[i].position = oldPosition;
            oldPosition = currentPosition;
        }

        // Check collisions after moving
        CheckCollisions();
    }

    private void CheckBoundaries()
    {
        // Get current position
        Vector2 pos = transform.position;

        // Wrap around horizontally
        if (pos.x < playAreaMin.x)
        {
            // Wrapping keeps the head in cells from min up to max minus one cell. With bounds
            // -10..10 and gridSize 1, x = -11 becomes 9 and x = 10 becomes -10.
            pos.x = playAreaMax.x - gridSize;
        }
        else if (pos.x >= playAreaMax.x)
        {
            pos.x = playAreaMin.x;
        }

        // Wrap around vertically
        if (pos.y < playAreaMin.y)
        {
            pos.y = playAreaMax.y - gridSize;
        }
        else if (pos.y >= playAreaMax.y)
        {
            pos.y = playAreaMin.y;
        }

        // Update position
        transform.position = pos;
        // nextPosition must follow the wrapped position, or the next step would continue from the
        // off-grid spot.
        nextPosition = pos;
    }

    private void UpdateOccupiedPositions()
    {
        occupiedPositions.Clear();
        foreach (Transform segment in bodySegments)
        {
            occupiedPositions.Add(segment.position);
        }
    }

    /// <summary>
    /// Only the head is tested, after the body has moved, against every other segment.
    /// </summary>
    private void CheckCollisions()
    {
        // Check self collision
        for (int i = 1; i < bodySegments.Count; i++)
        {
            // A small tolerance stands in for exact equality, since positions are floats.
            if (Vector2.Distance(transform.position, bodySegments[i].position) < 0.1f)
            {
                GameOver();
                return;
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Apple"))
        {
            Debug.Log("ffffffff");
            score++;
            Debug.Log($"Score: {score}");
            Destroy(other.gameObject); // Remove the apple
            Grow(); // Make the snake grow
            SpawnApple(); // Spawn new apple
        }
    }

    public void Grow()
    {
        if (bodySegmentPrefab == null)
        {
            Debug.LogError("Body segment prefab is not assigned!");
            return;
        }

        // Get the position for the new segment
        Vector2 newSegmentPosition = bodySegments.Count > 1
            ? bodySegments[bodySegments.Count - 1].position
            : transform.position;

        // Instantiate new body segment
        GameObject newSegment = Instantiate(bodySegmentPrefab, newSegmentPosition, Quaternion.identity);
        newSegment.transform.parent = transform.parent; // Make it a child of the scene
        bodySegments.Add(newSegment.transform);

        // Optional debug log
        Debug.Log($"Snake grew! Total segments: {bodySegments.Count}");
    }

    private void SpawnApple()
    {
        if (applePrefab == null)
        {
            Debug.LogError("Apple prefab is not assigned!");
            return;
        }

        Vector2 randomPosition;
        // Caps the search so a crowded board cannot loop forever.
        int maxAttempts = 100; // Prevent infinite loop
        int attempts = 0;
        bool positionIsFree;

        do
        {
            // Random.Range with float bounds, with one subtracted from max and then rounded, gives
            // whole-number cells. For bounds -10..10 this is -10..9. These match the grid only
            // with gridSize 1 and integer bounds.
            randomPosition = new Vector2(
                Mathf.Round(Random.Range(playAreaMin.x, playAreaMax.x - 1)),
                Mathf.Round(Random.Range(playAreaMin.y, playAreaMax.y - 1))
            );
            attempts++;

            // Check if position is occupied
            positionIsFree = true;
            foreach (Vector2 occupied in occupiedPositions)
            {
                if (Vector2.Distance(randomPosition, occupied) < 0.1f)
                {
                    positionIsFree = false;
                    break;
                }
            }
        } while (!positionIsFree && attempts < maxAttempts);

        if (!positionIsFree)
        {
            Debug.LogWarning("Could not find free position for apple!");
            return;
        }

        GameObject newApple = Instantiate(applePrefab, randomPosition, Quaternion.identity);
        newApple.transform.parent = transform.parent;
    }

    private void GameOver()
    {
        Debug.Log($"Game Over! Final Score: {score}");
        // With timeScale 0, deltaTime is 0 and the move timer stops advancing. Input is still read
        // each frame.
        Time.timeScale = 0f; // Pause game
    }
}
