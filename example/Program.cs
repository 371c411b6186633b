// The start: plays the engine's part for one session, from the title through one stage to the
// clear screen, and prints what the screen shows after each step. The save is the default one,
// so the next run continues from the next stage.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Engine.SceneLoader = Scenes.Load;
SceneManager.LoadScene("Title");
Engine.Frames(2);
Show("Title");
Console.WriteLine("   next stage: " + GameProperty.instance.nextStageName);

GameObject.Find("StartButton").SendMessage("GoToNextStage");
Engine.Frames(2);
Show("Start pressed");

GameObject player = GameObject.Find("PlayerPrefab");
Vector3 pointer = Camera.main.WorldToScreenPoint(player.transform.position + new Vector3(4, 3, 0));
Input.SetMouse(true, pointer);
Engine.Frames(5);
LineRenderer line = GameObject.Find("AddForceSimulatePrefab/SimLine").GetComponent<LineRenderer>();
Console.WriteLine($"== Aiming at {Camera.main.ScreenToWorldPoint(pointer)}: guide line of {line.positionCount} points, " +
    $"shot direction {player.GetComponent<PlayerController>().shotForward}");

Input.SetMouse(false, pointer);
Engine.Frames(2);
Console.WriteLine("== Released: the player flies");
for (int i = 0; i < 5; i++)
{
    Engine.Frames(5);
    Console.WriteLine($"   player at {player.transform.position}");
}

// There is no collision detection: the host delivers the player's contact with the goal to both.
GameObject goal = GameObject.Find("GoalPrefab");
goal.SendMessage("OnCollisionEnter2D", new Collision2D(player.GetComponent<Collider2D>(), player.GetComponent<Rigidbody2D>().velocity, new Vector2(0, 1)));
player.SendMessage("OnCollisionEnter2D", new Collision2D(goal.GetComponent<Collider2D>(), -player.GetComponent<Rigidbody2D>().velocity, new Vector2(0, -1)));
for (int i = 0; i < 100 && SceneManager.GetActiveScene().name != "Clear"; i++) Engine.Frame();
Engine.Frame();
Show("Goal");
Console.WriteLine(GameObject.Find("Panel") != null ? "   a uniform was unlocked" : "   no uniform unlocked");

static void Show(string step)
{
    Console.WriteLine($"== {step}: scene {SceneManager.GetActiveScene().name}");
    foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.gameObject.activeInHierarchy))
    {
        Console.WriteLine($"   {PathOf(text.transform)}: {text.text}");
    }
}

static string PathOf(Transform transform) => transform.parent == null ? transform.name : PathOf(transform.parent) + "/" + transform.name;
