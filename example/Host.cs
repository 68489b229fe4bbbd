using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the game's scene and carries out the player's and the physics' events,
/// one command a line.
/// </summary>
public static class Host
{
    const int DragSteps = 5;

    /// <summary>A fresh engine whose prefs live in the file (none: in memory), then the scene.</summary>
    public static void Begin(string prefsFile)
    {
        Engine.Reset();
        PlayerPrefs.UseFile(prefsFile);
        Load();
    }

    /// <summary>Builds and loads the scene, then runs one frame; afterBuild may change the build.</summary>
    public static void Load(Action afterBuild = null)
    {
        Screen.width = 1080;
        Screen.height = 1920;
        Engine.Load(GameScene.Name, () =>
        {
            GameScene.Build();
            afterBuild?.Invoke();
        });
        Engine.Frame();
    }

    public static void Do(string line)
    {
        var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words[0])
            {
                case "click": Click(words[1]); break;
                case "drag": Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4])); break;
                case "enter": Point(words[1], "OnPointerEnter"); break;
                case "exit": Point(words[1], "OnPointerExit"); break;
                case "touch": Touch(words[1]); break;
                case "wait": Engine.Run(Number(words[1])); break;
                case "show": Show(); break;
                default: throw new ArgumentException("unknown command " + words[0]);
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
        {
            Console.WriteLine($"cannot '{line}': {(e is ArgumentException ? e.Message : "see the README for its words")}");
        }
    }

    /// <summary>The active object at a path such as Canvas/MenuPanel/StartButton.</summary>
    public static GameObject Find(string path)
    {
        var names = path.Split('/', 2);
        var root = Engine.Roots.FirstOrDefault(r => r.name == names[0] && r.activeInHierarchy);
        var found = names.Length > 1 ? root?.transform.Find(names[1])?.gameObject : root;
        return found && found.activeInHierarchy ? found : throw new ArgumentException("no active object " + path);
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static void Click(string path)
    {
        var button = Find(path).GetComponent<Button>();
        if (!button || !button.interactable) throw new ArgumentException(path + " is no button that can be pressed");
        button.onClick.Invoke();
        Engine.Frame();
    }

    static void Drag(float x1, float y1, float x2, float y2)
    {
        for (int step = 0; step <= DragSteps + 1; step++)
        {
            float t = Math.Min(step, DragSteps) / (float)DragSteps;
            Input.SetPointer(new Vector3(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t), step <= DragSteps);
            string message = step == 0 ? "OnBeginDrag" : step <= DragSteps ? "OnDrag" : "OnEndDrag";
            foreach (var handler in Engine.ActiveObjects().SelectMany(go => go.GetComponents<IDragHandler>()).ToArray())
            {
                Engine.Send((Component)handler, message, new PointerEventData());
            }
            Engine.Frame();
        }
    }

    static void Point(string path, string message)
    {
        foreach (var c in Find(path).GetComponents<Component>())
        {
            Engine.Send(c, message, new PointerEventData());
        }
    }

    // The sneaker reaches the object: triggers where either collider is one, else a solid contact
    // that stops the sneaker.
    static void Touch(string path)
    {
        var target = Find(path);
        var sneaker = GameObject.FindGameObjectWithTag("Player") ?? throw new ArgumentException("no sneaker");
        var spawnPoint = target.transform.Find("SpawnPoint");
        sneaker.transform.position = spawnPoint ? spawnPoint.position : target.transform.position;
        var own = sneaker.GetComponent<Collider2D>();
        var other = target.GetComponent<Collider2D>() ?? throw new ArgumentException(path + " has no collider");
        if (own.isTrigger || other.isTrigger)
        {
            Send(sneaker, "OnTriggerEnter2D", other);
            Send(target, "OnTriggerEnter2D", own);
        }
        else
        {
            var body = sneaker.GetComponent<Rigidbody2D>();
            body.velocity = Vector2.zero;
            var contacts = new[] { new ContactPoint2D { point = sneaker.transform.position } };
            Send(sneaker, "OnCollisionEnter2D", new Collision2D { transform = target.transform, contacts = contacts });
            Send(target, "OnCollisionEnter2D", new Collision2D { transform = sneaker.transform, contacts = contacts });
        }
        Engine.Frame();
    }

    static void Send(GameObject go, string message, object argument)
    {
        foreach (var c in go.GetComponents<MonoBehaviour>())
        {
            Engine.Send(c, message, argument);
        }
    }

    /// <summary>Prints what the screen shows.</summary>
    public static void Show()
    {
        foreach (var c in Find("Canvas").GetComponentsInChildren<Component>())
        {
            string path = PathOf(c.transform);
            if (c is Text text) Console.WriteLine($"text {path}: {text.text}");
            if (c is Button button && !button.interactable) Console.WriteLine($"off {path}");
            if (c is Image image && image.sprite) Console.WriteLine($"image {path}: {image.sprite.name}" + (image.color.a < 1 ? FormattableString.Invariant($" alpha {image.color.a:0.0}") : ""));
        }
        var sneaker = GameObject.FindGameObjectWithTag("Player");
        if (sneaker) Console.WriteLine($"sneaker {sneaker.name} at {(Vector2)sneaker.transform.position} {sneaker.GetComponent<Rigidbody2D>().bodyType}");
        Console.WriteLine($"stay {(Vector2)GameManager.Instance().StayPosition}");
        Console.WriteLine($"camera {(Vector2)Camera.main.transform.position}");
        foreach (var label in GUI.LastLabels)
        {
            Console.WriteLine("gui " + label);
        }
    }

    static string PathOf(Transform t)
    {
        return t.parent && t.parent.parent ? PathOf(t.parent) + "/" + t.gameObject.name : t.gameObject.name;
    }
}
