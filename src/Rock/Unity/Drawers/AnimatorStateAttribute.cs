/*
 * PropertyAttribute with one MatchLayer flag, which stays false unless it is set.
 */
using UnityEngine;

namespace Rock.Unity
{
    public class AnimatorStateAttribute : PropertyAttribute
    {
        public bool MatchLayer;
    }
}
