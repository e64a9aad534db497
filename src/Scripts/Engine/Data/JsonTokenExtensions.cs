/*
 * Helpers for custom Newtonsoft converters: token checks and reads that skip comments, float
 * extraction, and reading and writing the "$type" property. ResolveType splits a type string into
 * type and assembly names and passes them to the serializer's binder. GetTypeName builds the
 * reverse string and shortens it with RemoveAssemblyDetails when the format is Simple.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;


public static class JsonExtensions
{
	public static void CheckAndMove(this JsonReader reader, JsonToken expectedToken)
	{
		// A reader that has not read anything yet is advanced once, so this works on a fresh
		// reader, and leading comments are then skipped.
		if (reader.TokenType == JsonToken.None)
			reader.Read();
		
		while (reader.TokenType == JsonToken.Comment)
			reader.Read();
		
		if (reader.TokenType != expectedToken)
			throw new JsonSerializationException($"Unexpected token {reader.TokenType}, expected {expectedToken}");
		
		// After the check the expected token is consumed, which leaves the reader on the next
		// token that is not a comment.
		do
		{
			reader.Read();
		} while (reader.TokenType == JsonToken.Comment);
	}
	
	/// <summary>
	/// Like CheckAndMove, but the reader stays on the checked token.
	/// </summary>
	public static void Check(this JsonReader reader, JsonToken expectedToken)
	{
		if (reader.TokenType == JsonToken.None)
			reader.Read();
		
		while (reader.TokenType == JsonToken.Comment)
			reader.Read();
		
		if (reader.TokenType != expectedToken)
			throw new JsonSerializationException($"Unexpected token {reader.TokenType}, expected {expectedToken}");
	}

	public static float ValueAsFloat(this JsonReader reader)
	{
		var value = reader.Value;
		switch (value)
		{
			case double d: return (float)d;
			case float f: return f;
			// Integers arrive as long and strings are parsed with the invariant culture, so 3L
			// gives 3f and "1.5" gives 1.5f. A null value gives 0.
			default: return (float) Convert.ToDouble(value, CultureInfo.InvariantCulture);
		}
	}

	public static bool ReadWithoutComments(this JsonReader reader)
	{
		bool read;
		do {read = reader.Read();} while (read && reader.TokenType == JsonToken.Comment);

		return read;
	}


	public const string TypeProperty = "$type";
	
	public static bool TryReadTypeProperty(this JsonReader reader, JsonSerializer serializer, out System.Type type)
	{
		if (reader.TokenType == JsonToken.PropertyName && (string) reader.Value == TypeProperty && reader.Read())
		{
			// On success the reader ends one token past the type name, ready for the next
			// property.
			var typeName = reader.Value.ToString(); reader.Read();
			try
			{
				// The finally resets the shared flag even if resolution throws, so later reads
				// keep the allowed-type check.
				JsonSettings.SuppressTypeWarnings = true;
				type = serializer.ResolveType(typeName);
			}
			finally
			{
				JsonSettings.SuppressTypeWarnings = false;
			}
			return true;
		}
		else
		{
			type = null;
			return false;
		}
	}

	public static void WriteTypeProperty(this JsonWriter writer, JsonSerializer serializer, Type type)
	{
		writer.WritePropertyName(TypeProperty);
		writer.WriteValue(serializer.GetTypeName(type));
	}


	public static Type ResolveType(this JsonSerializer serializer, string fullyQualifiedTypeName)
	{
		return serializer.SerializationBinder.ResolveType(fullyQualifiedTypeName);
	}

	public static Type ResolveType(this ISerializationBinder binder, string fullyQualifiedTypeName)
	{
		string typeName, assemblyName;
		// For example, "Ns.T, Asm" splits into "Ns.T" and "Asm". With no top-level comma, the
		// assembly name is null.
		var delimiterIndex = GetAssemblyDelimiterIndex(fullyQualifiedTypeName);
		if (delimiterIndex != null)
		{
			typeName = fullyQualifiedTypeName.Substring(0, delimiterIndex.GetValueOrDefault()).Trim();
			assemblyName = fullyQualifiedTypeName.Substring(delimiterIndex.GetValueOrDefault() + 1, fullyQualifiedTypeName.Length - delimiterIndex.GetValueOrDefault() - 1).Trim();
		}
		else
		{
			typeName = fullyQualifiedTypeName;
			assemblyName = null;
		}
		
		return binder.BindToType(assemblyName, typeName);
	}

	public static string GetTypeName(this JsonSerializer serializer, Type t)
	{
		return GetTypeName(t, serializer.TypeNameAssemblyFormatHandling, serializer.SerializationBinder);
	}

	public static string GetTypeName(Type t, TypeNameAssemblyFormatHandling assemblyFormat, ISerializationBinder binder)
	{
		var typeName = t.AssemblyQualifiedName;
		switch (assemblyFormat)
		{
			case TypeNameAssemblyFormatHandling.Simple:
				return RemoveAssemblyDetails(typeName);
			case TypeNameAssemblyFormatHandling.Full:
				return typeName;
			default:
				throw new ArgumentOutOfRangeException();
		}
	}
	
	private static int? GetAssemblyDelimiterIndex(string fullyQualifiedTypeName)
	{
		var scope = 0;
		// Commas inside square brackets belong to generic arguments, so in "List`1[[Ns.T, A]], B"
		// only the comma before B counts.
		for (var i = 0; i < fullyQualifiedTypeName.Length; i++)
		{
			var current = fullyQualifiedTypeName[i];
			switch (current)
			{
				case '[':
					scope++;
					break;
				case ']':
					scope--;
					break;
				case ',':
					if (scope == 0)
						return i;
					break; }
		}
		return null;
	}

	private static string RemoveAssemblyDetails(string fullyQualifiedTypeName)
	{
		var builder = new StringBuilder();
		
		var writingAssemblyName = false;
		var skippingAssemblyDetails = false;
		// At each bracket level the first comma is kept along with the assembly name, and any
		// later comma starts skipping until the next bracket. So "Ns.T, Asm, Version=...,
		// Culture=..." becomes "Ns.T, Asm".
		for (var i = 0; i < fullyQualifiedTypeName.Length; i++)
		{
			var current = fullyQualifiedTypeName[i];
			switch (current)
			{
				case ']':
					writingAssemblyName = false;
					skippingAssemblyDetails = false;
					builder.Append(current);
					break;
				case '[':
					writingAssemblyName = false;
					skippingAssemblyDetails = false;
					builder.Append(current);
					break;
				case ',':
					if (!writingAssemblyName)
					{
						writingAssemblyName = true;
						builder.Append(current);
					}
					else
					{
						skippingAssemblyDetails = true;
					}
					break;
				default:
					if (!skippingAssemblyDetails)
						builder.Append(current);
					break;
			}
		}

		return builder.ToString();
	}
}
