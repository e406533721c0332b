// Plays the engine's part for src/Muvment.cs: builds the scene the script expects, hands it its
// prefabs as the serializer would, calls Start, runs frames and sends the apple trigger.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Host
{
    public readonly Transform scene = new GameObject().transform;
    public readonly Muvment snake;

    public Host()
    {
        GameObject head = new GameObject();
        head.transform.parent = scene;
        snake = head.AddComponent<Muvment>();
        Set("applePrefab", new GameObject { tag = "Apple" });
        Set("bodySegmentPrefab", new GameObject());
        Time.timeScale = 1f;
    }

    public IEnumerable<Transform> Apples => scene.Where(child => child.CompareTag("Apple")).ToList();

    // Sets a [SerializeField] field, as the Inspector would
    public void Set(string field, object value)
    {
        typeof(Muvment).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(snake, value);
    }

    // Calls one of the script's messages by name, as the engine does
    public void Send(string message, params object[] arguments)
    {
        typeof(Muvment).GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(snake, arguments);
    }

    public void Start()
    {
        Send("Start");
    }

    // One frame: w, a, s, d (either case) and spaces in keys are pressed, anything else is no key
    public void Step(string keys, float frameLength)
    {
        Input.keysDown.Clear();
        foreach (char key in keys.ToLowerInvariant())
        {
            if ("wasd ".Contains(key))
            {
                Input.keysDown.Add((KeyCode)key);
            }
        }
        Time.unscaledDeltaTime = frameLength;
        Send("Update");

        // As the 2D physics would, an apple on the head's cell touches the head's trigger
        foreach (Transform apple in Apples)
        {
            if ((Vector2)apple.position == snake.transform.position)
            {
                Send("OnTriggerEnter2D", apple.gameObject.AddComponent<Collider2D>());
            }
        }
    }
}
