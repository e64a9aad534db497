/*
 * Rebinds a skinned mesh renderer to another renderer's bone order, matching bones by name under
 * its own root bone, and shows the resulting bones.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Rock.Unity;


public class BoneDebug : MonoBehaviour
{
    public SkinnedMeshRenderer Skin;


    [EditorField(ButtonFlags.AlwaysDelayed)]
    public SkinnedMeshRenderer CopyBonesFrom
    {
        // Always reads null, so the field acts only as a trigger: assigning a renderer runs the
        // remap.
        get => null;
        set
        {
            LoadBonesFrom(value);
        }
    }

    [Display]
    public Transform[] Bones => Skin == null ? EmptyArray<Transform>.Value : Skin.bones;

    void Reset()
    {
        Skin = GetComponentInParent<SkinnedMeshRenderer>();
        if (Skin == null)
        {
            Skin = GetComponentInChildren<SkinnedMeshRenderer>();
        }
    }

    void LoadBonesFrom(SkinnedMeshRenderer value)
    {
        var names = value.bones.Select(s => s.name).ToArray();
        // Duplicate names keep the first transform found.
        var newBones = Skin.rootBone.GetComponentsInChildren<Transform>().GroupBy(s => s.name).ToDictionary(g => g.Key, g => g.First());
        var bones = new Transform[names.Length];
        for (int i = 0; i < bones.Length; i++)
        {
            // Unmatched names leave a null bone.
            bones[i] = newBones.GetValueOrDefault(names[i]);
        }
        Skin.bones = bones;
    }
}
