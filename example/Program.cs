using System;
using System.Reflection;
using UnityEngine;

/// <summary>The start: does the host's part (load hooks, a small scene, frames) and prints what the frames did.</summary>
public static class Program
{
    public static void Main()
    {
        Host.Reset();
        Host.RunLoadHooks(typeof(PlayerLoopRegistry).Assembly);

        // The scene, as a scene file would hold it.
        var spinner = new GameObject("Spinner");
        spinner.AddComponent<LocalRotation>();
        var door = new GameObject("Door");
        door.SetActive(false);
        var delay = new GameObject("DoorDelay");
        delay.SetActive(false);
        Serialize(delay.AddComponent<Delay>(), ("m_target", door), ("m_delay", 0.5f));
        delay.SetActive(true);

        for (int frame = 1; frame <= 30; frame++)
        {
            Host.Frame(1f / 30f);
            if (frame % 10 == 0)
            {
                Console.WriteLine($"frame {Time.frameCount}, time {Time.time:0.00}s: Spinner rotation {spinner.transform.localEulerAngles.x:0}°, Door active {door.activeSelf}");
            }
        }

        // A game's save and load: the Spinner's persistent transform to JSON, then into a fresh object.
        spinner.AddComponent<PersistentTransform>();
        string json = GameObjectSaver.Save(spinner, null).WriteToString();
        var copy = new GameObject("Copy");
        copy.AddComponent<PersistentTransform>();
        GameObjectSaver.Load(copy, (DataGameObject)PersistenceJsonExtensions.ReadFromString(json));
        Console.WriteLine($"saved {json.Length} bytes of JSON; loaded Copy rotation {copy.transform.localEulerAngles.x:0}°");
    }

    /// <summary>Sets serialized fields, as a scene file would.</summary>
    static void Serialize(object component, params (string Field, object Value)[] fields)
    {
        foreach (var (field, value) in fields)
        {
            component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(component, value);
        }
    }
}
