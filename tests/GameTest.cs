using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine and prefs, drives the example's scene with the host's
/// commands, and fails on any exception a script threw.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Engine.Reset();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.Empty(Engine.Errors);
    }

    protected string Printed => output.ToString();

    protected static GameManager Game => GameManager.Instance();

    protected static GameObject Sneaker => GameObject.FindGameObjectWithTag("Player");

    protected static Rigidbody2D Body => Sneaker.GetComponent<Rigidbody2D>();

    protected static void Do(params string[] lines)
    {
        Array.ForEach(lines, Host.Do);
    }

    protected static void Play(Action afterBuild = null)
    {
        Host.Load(afterBuild);
        Do("click Canvas/MenuPanel/StartButton", "wait 0.5");
    }

    // A swipe up and to the right, then 0.7 s of flight.
    protected static void Fling()
    {
        Do("drag 300 600 700 1400", "wait 0.7");
    }

    protected static void FlingAndLand(string block)
    {
        Fling();
        Do("touch " + block, "wait 1.5");
    }

    protected static string TextAt(string path)
    {
        return Host.Find(path).GetComponent<Text>().text;
    }

    protected static bool Active(string path)
    {
        try
        {
            return Host.Find(path) != null;
        }
        catch (ArgumentException)
        {
            return false;
        }
    }
}
