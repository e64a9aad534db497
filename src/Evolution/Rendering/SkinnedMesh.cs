/*
 * Stores a mesh together with humanoid bone ids instead of Transform references, so the bone list
 * can be resolved on any Animator's rig. GetBones turns a list of transforms into those ids,
 * ApplyTo assigns the mesh and bones, and SkinnedMeshExtra also assigns materials.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public struct SkinnedMesh
{
    public Mesh Mesh;
    public HumanBodyBones[] Bones;

    public void ApplyTo(SkinnedMeshRenderer renderer, Animator animator)
    {
        renderer.sharedMesh = Mesh;
        renderer.SetBones(Bones, animator);
    }
    public static HumanBodyBones[] GetBones(Animator animator, Transform[] bones)
    {
        var dictionary = new Dictionary<Transform, HumanBodyBones>();
        // This builds a reverse map from transform to bone id over every humanoid bone. Bones
        // whose lookup fails are left out.
        for (int i = 0; i < (int)HumanBodyBones.LastBone; i++) 
        {
            if (animator.TryGetBoneTransform((HumanBodyBones)i, out var transform))
            {
                dictionary[transform] = (HumanBodyBones)i;
            }
        }
        var humanBones = new HumanBodyBones[bones.Length];
        // Transforms that match no humanoid bone keep LastBone as an "unmapped" marker, and each
        // index matches the input array.
        humanBones.Fill(HumanBodyBones.LastBone);
        for (int i = 0; i < bones.Length; i++)
        {
            if (dictionary.TryGetValue(bones[i], out var bone))
            {
                humanBones[i] = bone;
            }
        }
        return humanBones;
    }
}
[Serializable]
public struct SkinnedMeshExtra
{
    public SkinnedMesh Skin;
    public Material[] Materials;

    public void ApplyTo(SkinnedMeshRenderer renderer, Animator animator)
    {
        Skin.ApplyTo(renderer, animator);
        renderer.sharedMaterials = Materials;
    }
}
