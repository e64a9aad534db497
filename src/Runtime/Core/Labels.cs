using System;
using System.Runtime.CompilerServices;

namespace Rock
{
	/// <summary>
	/// Some methods for turning string arrays into list of labels and
	/// manipulating individual labels.
	/// </summary>
	public static class Labels
	{
		/// <summary>
		/// Sets the state of the label
		/// </summary>
		public static bool SetLabel(ref string[] labels, string label, bool set)
		{
			var index = GetLabelIndex(labels, label);
			
			if (set && index < 0)
			{
				labels = ArrayHelper.Append(labels, label);
				return true;
			}
			if (!set && index >= 0)
			{
				labels = ArrayHelper.Except(labels, index);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Whether an array of labels contains the given label
		/// </summary>
		public static bool Contains(string[] labels, string label)
		{
			return GetLabelIndex(labels, label) >= 0;
		}
		
		public static int GetLabelIndex(string[] labels, string label)
		{
			for (int i = 0; i < labels.Length; ++i)
			{
				if (label.Equals(labels[i], StringComparison.Ordinal))
				{
					return i;
				}
			}
			
			return -1;
		}
	}
}
