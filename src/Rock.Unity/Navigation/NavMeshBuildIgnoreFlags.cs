/*
 * Bit flags naming triggers, agents and obstacles for a NavMesh build to ignore.
 */
using System;

[Flags]
public enum NavMeshBuildIgnoreFlags
{
    None = 0,
    Triggers = 1,
    Agents = 2,
    Obstacles = 4,
}
