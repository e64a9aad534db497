// Stand-in for the Input System package's InputBinding: path, processors and interactions of a binding, with overrides.
using System;

namespace UnityEngine.InputSystem
{
    public struct InputBinding
    {
        public Guid id { get; set; }

        public string name { get; set; }

        public string path { get; set; }

        public string overridePath { get; set; }

        public string processors { get; set; }

        public string overrideProcessors { get; set; }

        public string interactions { get; set; }

        public string groups { get; set; }

        /// <summary>Name of the action it triggers.</summary>
        public string action { get; set; }

        public bool isComposite { get; set; }

        public bool isPartOfComposite { get; set; }

        public string effectivePath => overridePath ?? path;

        public string effectiveProcessors => overrideProcessors ?? processors;

        public bool hasOverrides => overridePath != null || overrideProcessors != null;

        /// <summary>As a mask: each field set is a ';' list that must share an element with the binding's (effective path, groups, action).</summary>
        internal bool Matches(InputBinding binding)
        {
            return Shares(path, binding.effectivePath) && Shares(groups, binding.groups) && Shares(action, binding.action);
        }

        private static bool Shares(string maskList, string list)
        {
            if (maskList == null)
            {
                return true;
            }
            string[] elements = (list ?? string.Empty).Split(';');
            foreach (string element in maskList.Split(';'))
            {
                if (Array.Exists(elements, e => string.Equals(e, element, StringComparison.OrdinalIgnoreCase)))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
