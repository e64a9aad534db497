/*
 * Edits a PlayerLoopSystem tree in place, adding or removing an update system directly under a
 * named top-level system. Lookups match the exact type and search only one level, and a missing
 * root or system leaves the loop unchanged. The edited loop takes effect only once it is passed to
 * PlayerLoop.SetPlayerLoop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.LowLevel;

public static class PlayerLoopExtensions
{
    /// <summary>
    /// The type argument is used only as the root's Type key.
    /// </summary>
    public static void Insert<RootSystem>(this ref PlayerLoopSystem loop, Type systemType, PlayerLoopSystem.UpdateFunction updateFunc, int insertIndex = -1)
    {
        loop.Insert(typeof(RootSystem), systemType, updateFunc, insertIndex);
    }
    public static void Remove<RootSystem>(this ref PlayerLoopSystem loop, Type systemType)
    {
        loop.Remove(typeof(RootSystem), systemType);
    }
    public static bool TryFindSystemIndex(this PlayerLoopSystem[] systems, Type systemType, out int index)
    {
        for (int i = 0; i < systems.Length; ++i)
        {
            if (systems[i].type == systemType)
            {
                index = i;
                return true;
            }
        }
        index = -1;
        return false;
    }

    public static void Insert(this ref PlayerLoopSystem loop, Type rootSystemType, Type systemType, PlayerLoopSystem.UpdateFunction updateFunc, int insertIndex = -1)
    {
        if (loop.subSystemList.TryFindSystemIndex(rootSystemType, out var rootSystemIndex))
        {
            var insertSystem = new PlayerLoopSystem();
            insertSystem.type = systemType;
            insertSystem.updateDelegate = updateFunc;
            // subsystems aliases the array field inside the root entry, so whatever array
            // ArrayHelper leaves there becomes part of loop.
            ref var subsystems = ref loop.subSystemList[rootSystemIndex].subSystemList;
            // A negative insertIndex appends the system after the existing subsystems.
            int index = insertIndex >= 0 ? insertIndex : subsystems.Length;
            ArrayHelper.Insert(ref subsystems, index, insertSystem);
        }
    }
    public static void Remove(this ref PlayerLoopSystem loop, Type rootSystemType, Type systemType)
    {
        if (loop.subSystemList.TryFindSystemIndex(rootSystemType, out var rootSystemIndex))
        {
            ref var subsystems = ref loop.subSystemList[rootSystemIndex].subSystemList;
            // Only the first matching subsystem is removed.
            if (subsystems.TryFindSystemIndex(systemType, out var subSystemIndex))
            {
                ArrayHelper.RemoveAt(ref subsystems, subSystemIndex);
            }
        }
    }
}
