using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Rock
{
	/// <summary>
	/// Disposable scope around a temporary scene object.
	/// </summary>
	public struct KeepClean : IDisposable
	{
		public KeepClean(Object obj)
		{
		}
		
		public void Dispose()
		{}
	}
}
