/*
 * Tracks whether one input consumer may act in the current frame and whether it holds the cursor.
 * Enabling or disabling the component registers or unregisters it with InputManager, which then
 * sets its state through UpdateHasInput. Input is stored as the first frame number at which
 * HasInput becomes true, so a grant or a DelayInput call never takes effect until the next frame.
 */
using UnityEngine;
using Rock.Unity;

namespace Rock
{
    public class InputComponent : MonoBehaviour
    {
        [NotNull]
        [SerializeField]
        [Tooltip("Name for debug purposes.")]
        private string m_debugName;
        [SerializeField]
        [Tooltip("Input priority, higher value takes input before lower value.")]
        private int m_priority;
        [SerializeField]
        [Tooltip("When true, input to components with lower priority is blocked.")]
        private bool m_blocks;
        [SerializeField]
        [Tooltip("True to show hud.")]
        private bool m_showHud = true;
        [SerializeField]
        [Tooltip("Cursor activated when component is highest component with input.")]
        private CursorData m_cursor;

        public string DebugName => m_debugName;
        public int Priority => m_priority;
        public bool Blocks => m_blocks;
        public bool ShowHud => m_showHud;
        public CursorData Cursor => m_cursor;

        /// <summary>
        /// True once Time.frameCount reaches m_hasInputFrame; the int.MaxValue default keeps it
        /// false.
        /// </summary>
        [Display]
        public bool HasInput => Time.frameCount >= m_hasInputFrame;
        private int m_hasInputFrame = int.MaxValue;
        [Display]
        public bool HasCursor { get; private set; }

        protected virtual void OnEnable()
        {
            InputManager.Register(this);
        }

        protected virtual void OnDisable()
        {
            InputManager.Unregister(this);
        }

        protected virtual void Update()
        {
            if (HasCursor)
            {
                CursorData.Apply(Cursor);
            }
        }

        /// <summary>
        /// Delays input to this component until the next frame.
        /// </summary>
        public void DelayInput()
        {
            if (HasInput)
            {
                // Pushes the start to the next frame, so HasInput is false for the rest of the
                // current frame.
                m_hasInputFrame = Time.frameCount + 1;
            }
        }

        public void UpdateHasInput(bool hasInput, bool hasCursor)
        {
            // Min keeps an earlier grant. For example, a grant at frame 10 stores 11; a second
            // grant at frame 12 computes min(11, 13) and keeps 11, so input already held is not
            // interrupted. A revoke resets the value to int.MaxValue.
            m_hasInputFrame = hasInput ? Mathf.Min(m_hasInputFrame, Time.frameCount + 1) : int.MaxValue;
            HasCursor = hasCursor;
        }
    }
}
