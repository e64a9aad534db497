/*
 * Keeps a static stack of the active InputComponents, sorted by priority with the highest first.
 * Each change runs Refresh, which decides which components get input and which one gets the
 * cursor. Input flows down the sorted list until a blocking component stops it. The first
 * component that has a cursor and still has input takes the cursor. If the cursor is hidden, or no
 * component takes it, a global cursor state is applied instead.
 */
using System.Collections.Generic;

namespace Rock
{
    public class InputManager
    {
        private static bool m_hideCursor = false;
        private static List<InputComponent> m_components = new List<InputComponent>();
        private static Comparer m_comparer = new Comparer();

        public static ListReader<InputComponent> InputStack => m_components;

        /// <summary>
        /// True to show hud; false when the top element of the stack hides hud.
        /// </summary>
        public static bool ShowHud => InputStack.Count == 0 || InputStack[0].ShowHud;

        public static bool HideCursor
        {
            get => m_hideCursor;
            set
            {
                if (m_hideCursor != value)
                {
                    m_hideCursor = value;
                    Refresh();
                }
            }
        }

        public static void Register(InputComponent component)
        {
            // Removing before adding keeps a component from appearing twice.
            m_components.Remove(component);
            m_components.Add(component);
            Refresh();
        }

        public static void Unregister(InputComponent component)
        {
            m_components.Remove(component);
            Refresh();
            // Runs after Refresh, which no longer sees the component, so the component's own state
            // is cleared as well.
            component.UpdateHasInput(false, false);
        }

        /// <summary>
        /// Resort components, and deal with components that are now blocking input.
        /// Update what has input and what does not.
        /// </summary>
        private static void Refresh()
        {
            // Drops destroyed components that are still in the list.
            m_components.RemoveAll(s => s == null);
            m_components.Sort(m_comparer);
            bool hasInput = true;
            bool needCursor = !HideCursor;
            foreach (InputComponent component in m_components)
            {
                // For example, take priority 5 that blocks and has no cursor, and priority 3 that
                // has a cursor. Priority 5 gets input and then blocks, so priority 3 gets neither
                // input nor cursor. needCursor stays true, and the default cursor is applied.
                if (hasInput && needCursor && component.Cursor != null)
                {
                    component.UpdateHasInput(true, true);
                    needCursor = false;
                }
                else
                {
                    component.UpdateHasInput(hasInput, false);
                }

                // The blocking component keeps its own input; only the components after it lose
                // input.
                if (component.Blocks)
                {
                    hasInput = false;
                }
            }

            // Reached only when the cursor is not hidden and no component claimed it.
            if (needCursor)
            {
                CursorData.Apply(null);
            }

            if (HideCursor)
            {
                CursorData.SetHidden();
            }
        }

        /// <summary>
        /// Sorts components by priority, highest first.
        /// </summary>
        private class Comparer : IComparer<InputComponent>
        {
            /// <summary>
            /// Arguments are reversed so that higher priorities sort first. List.Sort is not
            /// stable, so components with equal priority may swap order between refreshes.
            /// </summary>
            public int Compare(InputComponent x, InputComponent y)
            {
                return y.Priority.CompareTo(x.Priority);
            }
        }
    }
}
