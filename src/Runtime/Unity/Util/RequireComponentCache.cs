using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Caches the `RequireComponent` components of a Unity type.
/// 
/// Used to validate that when adding a component via editor tooling, the component
/// is added with its required components also.
/// </summary>
public static class RequireComponentCache
{
	public static DictionaryReader<Type, Type[]> RequiredComponents => m_requiredComponents;

	static Dictionary<Type, Type[]> m_requiredComponents = new();

	public static ArrayReader<Type> Get(Component component) => Get(component.GetType());
	public static ArrayReader<Type> Get(Type componentType)
	{
		Type[] requiredComponents;

		// Cache didn't exist, so make it.
		if (!m_requiredComponents.TryGetValue(componentType, out requiredComponents))
		{
			var attributes = componentType.GetCustomAttributes(typeof(RequireComponent), true);
			if (attributes.Length == 0)
				requiredComponents = EmptyArray<Type>.Value;
			else
			{
				int arrayCount = 0;
				foreach (var attribute in attributes)
				{
					var requireComponent = (RequireComponent)attribute;
					arrayCount += requireComponent.m_Type0 != null ? 1 : 0;
					arrayCount += requireComponent.m_Type1 != null ? 1 : 0;
					arrayCount += requireComponent.m_Type2 != null ? 1 : 0;
				}

				requiredComponents = new Type[arrayCount];

				int i = 0;
				foreach (var attribute in attributes)
				{
					var requireComponent = (RequireComponent)attribute;
					if (requireComponent.m_Type0 != null)
						requiredComponents[i++] = requireComponent.m_Type0;

					if (requireComponent.m_Type1 != null)
						requiredComponents[i++] = requireComponent.m_Type1;

					if (requireComponent.m_Type2 != null)
						requiredComponents[i++] = requireComponent.m_Type2;
				}
			}

			m_requiredComponents[componentType] = requiredComponents;
		}

		return requiredComponents;
	}
}
