using System;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from an empty world, and keeps what Debug.LogError wrote.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter Errors = new StringWriter();

    protected GameTest()
    {
        Console.SetError(Errors);
        Engine.Reset();
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static string Text(string name) => Find(name).GetComponent<TMP_Text>().text;
    protected static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();
}
