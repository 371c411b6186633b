using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the program afresh on a new save, with the scenes of example/.</summary>
public abstract class GameTest : IDisposable
{
    readonly string save = Path.Combine(Path.GetTempPath(), "save-test-" + Guid.NewGuid());

    protected GameTest()
    {
        Application.persistentDataPath = save;
        Restart();
    }

    public void Dispose()
    {
        if (Directory.Exists(save)) Directory.Delete(save, true);
    }

    /// <summary>Starts the program again on the same save.</summary>
    protected static void Restart()
    {
        Engine.Reset();
        Engine.SceneLoader = Scenes.Load;
        GameProperty.instance = null;
        BGM.instance = null;
        AdMobManager.instance = null;
        SetField(typeof(AdMobManager), "rewardBasedEventHandlersSet", false);
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frames(2);
    }

    /// <summary>A button press, as the host delivers it, then the frames that let a new scene start.</summary>
    protected static void Press(string button, string method, object argument = null)
    {
        Find(button).SendMessage(method, argument);
        Engine.Frames(2);
    }

    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static GameProperty Property => GameProperty.instance;
    protected static GameObject Player => Find("PlayerPrefab");
    protected static Rigidbody2D Body => Player.GetComponent<Rigidbody2D>();
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static string TextOf(string name) => Get<Text>(name).text;
    protected static Vector3 At(string name) => Find(name).transform.position;

    /// <summary>Holds the pointer over a world point for some frames.</summary>
    protected static void Aim(Vector3 world, int frames = 3)
    {
        Input.SetMouse(true, Camera.main.WorldToScreenPoint(world));
        Engine.Frames(frames);
    }

    /// <summary>Aims at the player's position plus offset, releases, and lets the shot go.</summary>
    protected static void Fire(float x = 4, float y = 3)
    {
        Vector3 target = Player.transform.position + new Vector3(x, y, 0);
        Aim(target);
        Input.SetMouse(false, Camera.main.WorldToScreenPoint(target));
        Engine.Frames(2);
    }

    /// <summary>Delivers a contact to target from the collider of by, as the physics engine would.</summary>
    protected static void Touch(GameObject target, GameObject by, float vx = 0, float vy = 0, float nx = 0, float ny = 1) =>
        target.SendMessage("OnCollisionEnter2D", new Collision2D(by.GetComponent<Collider2D>(), new Vector2(vx, vy), new Vector2(nx, ny)));

    protected static void Trigger(GameObject target, string message, GameObject by) =>
        target.SendMessage(message, by.GetComponent<Collider2D>());

    protected static void SetField(object target, string name, object value)
    {
        var type = target as Type ?? target.GetType();
        type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
            .SetValue(target is Type ? null : target, value);
    }

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f) =>
        Assert.True((expected - actual).magnitude < tolerance, $"expected {expected}, got {actual}");
}
