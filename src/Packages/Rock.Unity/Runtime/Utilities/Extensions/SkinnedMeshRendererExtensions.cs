/*
 * Sets a skinned renderer's bone array from humanoid bone ids. Each id is resolved either through
 * the Animator or by using it as an index into a prepared Transform span. The filled array is
 * reused across calls: a static jagged array keeps one Transform array per length, created on
 * first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public static class SkinnedMeshRendererExtensions
{
    public static void SetBones(this SkinnedMeshRenderer renderer, ReadOnlySpan<HumanBodyBones> bones, Animator animator)
    {
        using var tmp = GetTemporaryArray(bones.Length, out Transform[] tmpArray);
        for (int i = 0; i < bones.Length; ++i)
        {
            var bone = bones[i];
            // LastBone names no real bone, so its slot stays null.
            tmpArray[i] = bone == HumanBodyBones.LastBone ? null : animator.GetBoneTransform(bone);
        }

        renderer.bones = tmpArray;
    }
    public static void SetBones(this SkinnedMeshRenderer renderer, ReadOnlySpan<HumanBodyBones> bones, ReadOnlySpan<Transform> allAnimatorBones)
    {
        using var tmp = GetTemporaryArray(bones.Length, out Transform[] tmpArray);
        for (int i = 0; i < bones.Length; ++i)
        {
            var index = (int)bones[i];
            tmpArray[i] = index < allAnimatorBones.Length ? allAnimatorBones[index] : null;
        }

        renderer.bones = tmpArray;
    }


    private static CollectionExtensions.ClearArrayToken<Transform> GetTemporaryArray(int length, out Transform[] tmpArray)
    {
        // The outer array grows to length + 1 so that the slot at index length exists. With 64
        // slots, a length of 64 resizes it to 65.
        if (m_tmpArrays.Length <= length)
            Array.Resize(ref m_tmpArrays, length + 1);

        ref var newTmpArray = ref m_tmpArrays[length];
        if (newTmpArray == null)
            newTmpArray = new Transform[length];

        tmpArray = newTmpArray;


        return tmpArray.Temporary();
    }


    private static Transform[][] m_tmpArrays = new Transform[64][];
}
