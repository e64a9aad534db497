/*
 * Serializable pair of a material and a shader property name, exposing the property's shader id,
 * computed on first read and cached. The static strings match the private field names.
 */
using System;
using UnityEngine;
using Rock.Unity;

[Serializable]
public struct MaterialProperty
{
	public static readonly string MaterialFieldName     = "m_material";
	public static readonly string PropertyNameFieldName = "m_propertyName";

	[NotNull]
	[SerializeField]
	private Material m_material;

	[NotNull]
	[SerializeField]
	private string m_propertyName;

	private int m_propertyId;


	public Material Material
	{
		get { return m_material; }
		set { m_material = value; }
	}

	public string PropertyName
	{
		get { return m_propertyName; }
		set
		{
			m_propertyName = value;
			m_propertyId   = 0;
		}
	}

	public int PropertyId
	{
		get
		{
			// Zero means not yet computed; setting PropertyName resets it, so the next read
			// recomputes.
			if(m_propertyId == 0)
			{
				m_propertyId = Shader.PropertyToID(m_propertyName);
			}
			return m_propertyId;
		}
	}
}
