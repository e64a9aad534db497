/*
 * Precreated coroutine yield instructions that are shared, so code yielding them reuses one object
 * of each kind instead of allocating a new one every time. The WaitForSeconds entries run on
 * scaled time, so a timeScale of zero holds them.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace Rock.Unity
{
    public static class Yield
    {
        public static readonly WaitForFixedUpdate WaitForFixedUpdate = new WaitForFixedUpdate();
        public static readonly WaitForEndOfFrame WaitForEndOfFrame = new WaitForEndOfFrame();

        /// <summary>
        /// A zero-second WaitForSeconds, shared like the others.
        /// </summary>
        public static readonly WaitForSeconds WaitForUpdate = new WaitForSeconds(0);

        public static readonly WaitForSeconds WaitForFiveSeconds = new WaitForSeconds(5);
        public static readonly WaitForSeconds WaitForTwoSeconds = new WaitForSeconds(2);
        public static readonly WaitForSeconds WaitForSecond = new WaitForSeconds(1);
        public static readonly WaitForSeconds WaitForSecondAndHalf = new WaitForSeconds(1.5f);
        public static readonly WaitForSeconds WaitForHalfSecond = new WaitForSeconds(0.5f);
        public static readonly WaitForSeconds WaitForQuarterSecond = new WaitForSeconds(0.25f);
    }
}
