/*
 * Collects update callbacks that are injected into Unity's player loop under a given root system,
 * and applies them once to the current loop before the first scene loads. Until InitPlayerLoop has
 * run, Register only queues entries in m_elements. After it has run, each Register call also
 * patches the live loop at once. Both paths pass the root type, system type, callback and insert
 * index to an Insert method on PlayerLoopSystem, then write the loop back with SetPlayerLoop.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.LowLevel;

/// <summary>A registry for the player loop injection.</summary>
public static class PlayerLoopRegistry
{
    /// <summary>Registers a system.</summary>
    /// <param name="updateFunc">A update function.</param>
    /// <typeparam name="TRootSystem">Root system type.</typeparam>
    /// <typeparam name="TSystem">System type.</typeparam>
    public static void Register<TRootSystem, TSystem>(PlayerLoopSystem.UpdateFunction updateFunc, int insertIndex = -1)
    {
        Register(typeof(TRootSystem), typeof(TSystem), updateFunc, insertIndex);
    }

    /// <summary>Registers a system.</summary>
    /// <param name="updateFunc">A update function.</param>
    /// <typeparam name="TRootSystem">Root system type.</typeparam>
    public static void Register<TRootSystem>(Type system, PlayerLoopSystem.UpdateFunction updateFunc, int insertIndex = -1)
    {
        Register(typeof(TRootSystem), system, updateFunc, insertIndex);
    }

    /// <summary>Registers a system.</summary>
    /// <param name="updateFunc">A update function.</param>
    public static void Register(Type rootSystem, Type system, PlayerLoopSystem.UpdateFunction updateFunc, int insertIndex = -1)
    {
        var element = new Element()
        {
            RootSystem = rootSystem,
            System = system,
            UpdateFunction = updateFunc,
            InsertIndex = insertIndex,
        };
        // The entry is kept in the list on both paths, so the list holds every registration made
        // so far.
        m_elements.Add(element);
        if (m_initialized)
        {
            // Reads the current loop instead of a cached copy, so insertions made since
            // initialization stay in place when the loop is written back.
            var playerLoop = PlayerLoop.GetCurrentPlayerLoop();
            playerLoop.Insert(element.RootSystem, element.System, element.UpdateFunction, element.InsertIndex);
            PlayerLoop.SetPlayerLoop(playerLoop);
        }
    }

    /// <summary>
    /// BeforeSceneLoad runs this before the first scene loads, so every registration queued by then
    /// takes effect for the first frame.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void InitPlayerLoop()
    {
        if (!m_initialized)
        {
            // The flag makes the batch insertion run at most once; from then on Register inserts
            // directly.
            m_initialized = true;
            var playerLoop = PlayerLoop.GetCurrentPlayerLoop();
            foreach (var element in m_elements)
            {
                playerLoop.Insert(element.RootSystem, element.System, element.UpdateFunction, element.InsertIndex);
            }
            PlayerLoop.SetPlayerLoop(playerLoop);
        }
    }
    
    private struct Element
    {
        public Type RootSystem;
        public Type System;
        public PlayerLoopSystem.UpdateFunction UpdateFunction;
        public int InsertIndex;
    }

    private static bool m_initialized = false;
    /// <summary>
    /// The capacity of 16 only avoids early reallocations; the list grows past it.
    /// </summary>
    private static List<Element> m_elements = new List<Element>(16);
}
