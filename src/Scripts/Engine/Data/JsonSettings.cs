/*
 * Sets up how game data is written to and read from JSON with Newtonsoft.Json, and Save holds the
 * serializer options, binder, resolver and converters. Type names pass through Binder, which
 * throws JsonSerializationBinderException for unknown or disallowed types. HandleErrors then marks
 * that error handled, so the object is skipped and the read goes on. JsonUnityResolver builds
 * ScriptableObjects through Unity and applies JsonDefaultValueHandlingAttribute. The static
 * SuppressTypeWarnings turns the allowed-type check off while it is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using Unity.Kit.DesignerDataModule;

public static class JsonSettings
{
	public static JsonSerializerSettings Save = new JsonSerializerSettings {
		CheckAdditionalContent = false,
		Formatting = Formatting.Indented,
		PreserveReferencesHandling = PreserveReferencesHandling.None,
		ReferenceLoopHandling = ReferenceLoopHandling.Error,
		MissingMemberHandling = MissingMemberHandling.Ignore,
		NullValueHandling = NullValueHandling.Ignore,
		FloatParseHandling = FloatParseHandling.Double,
		TypeNameHandling = TypeNameHandling.Auto,
		TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
		
		SerializationBinder = new Binder(),
		Error = HandleErrors,
		ContractResolver = new JsonUnityResolver(),
		Converters = new List<JsonConverter>
		{
			new GameTimeConverter(), new DynamicValueConverter(), new GUIDJsonConverter(), new PropertySetConverter(), new DefinitionJsonConverter(),
			new ObjectReferenceJsonConverter(), new StringEnumConverter(), new Vector3JsonConverter(), new QuaternionJsonConverter(),
		}
	};

	private static void HandleErrors(object sender, ErrorEventArgs args)
	{
		// Comparing CurrentObject with OriginalObject handles the error once, at the level where
		// it arose. Only binder failures are handled, and any other error still propagates.
		if (args.CurrentObject == args.ErrorContext.OriginalObject && args.ErrorContext.Error.InnerExceptionsAndSelf().OfType<JsonSerializationBinderException>().Any())
			args.ErrorContext.Handled = true;
	}

	public class Binder : DefaultSerializationBinder
	{
		public static readonly Binder Instance = new Binder();

		/// <summary>
		/// Names found here bind by bare type name, ignoring the assembly and skipping the
		/// allowed-type check.
		/// </summary>
		public static Dictionary<string, Type> Explicit = new Dictionary<string, Type>
		{
			{ nameof(DataUserColor), typeof(DataUserColor) },
		};

		public override Type BindToType(string assemblyName, string typeName)
		{
			// Names recorded with Unity's default script assembly are redirected to another fixed
			// assembly name before lookup.
			if (assemblyName == "Assembly-CSharp")
				assemblyName = "Selmeros";
			
			if (!Explicit.TryGetValue(typeName, out var type))
			{
				try
				{
					type = base.BindToType(assemblyName, typeName);
				}
				catch (Exception e)
				{
					Debug.LogWarning(e.ToString());
					
					// Rethrowing as the binder exception lets HandleErrors skip the object instead
					// of failing the whole read.
					throw new JsonSerializationBinderException(
						$"Serialized type {typeName} not found, skipping object\r\n{e.Message}", e);
				}

				// A type passes if Is<Data>() accepts it or it is primitive, string, or one of the
				// listed Unity or game types.
				if (!SuppressTypeWarnings && type != null &&
				    !type.Is<Data>() &&
				    !type.IsPrimitive &&
				    type != typeof(string) && type != typeof(Quaternion) && type != typeof(Vector3) && type != typeof(ObjectReference) && type != typeof(GameObject) && type != typeof(GameTime))
				{
					var message = $"Deserializing unsupported type {type.Name} from JSON, must inherit from '{nameof(Data)}' type or be primitive/string/Vector3/Quaternion/ObjectReference/GameObject/GameTime";
					Debug.LogWarning(message);

					throw new JsonSerializationBinderException($"{message}, skipping object");
				}
			}
			
			return type;
		}
	}

	public class JsonSerializationBinderException : JsonSerializationException
	{
		public JsonSerializationBinderException() {}
		public JsonSerializationBinderException(string message) : base(message) {}
		public JsonSerializationBinderException(string message, Exception innerException) : base(message, innerException) {}
	}

	/// <summary>
	/// The flag is static, so it affects every Binder, both Save's own and Instance.
	/// </summary>
	public static bool SuppressTypeWarnings = false;
}

public class JsonSkipDefaultValue : JsonDefaultValueHandlingAttribute
{
	/// <summary>
	/// IgnoreAndPopulate leaves out a member equal to its default on write and fills in the default
	/// when the member is absent on read.
	/// </summary>
	public JsonSkipDefaultValue() : base(DefaultValueHandling.IgnoreAndPopulate) {}
}

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class JsonDefaultValueHandlingAttribute : Attribute
{
	public DefaultValueHandling Handling { get; set; }
	public JsonDefaultValueHandlingAttribute(DefaultValueHandling handling)
	{
		Handling = handling;
	}
}

public class JsonUnityResolver : DefaultContractResolver
{
	protected override JsonObjectContract CreateObjectContract(Type objectType)
	{
		if (objectType.Is<ScriptableObject>())
			return CreateScriptableObject(objectType);

		return base.CreateObjectContract(objectType);
	}
	
	protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
	{
		// Non-writable properties are dropped, so getter-only values are neither written nor read.
		return base.CreateProperties(type, memberSerialization).Where(p => p.Writable).ToList();
	}
	
	protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
	{
		var property = base.CreateProperty(member, memberSerialization);
		// GetCustomAttribute also matches subclasses, so JsonSkipDefaultValue is found here.
		if (Attribute.GetCustomAttribute(member, typeof(JsonDefaultValueHandlingAttribute)) is JsonDefaultValueHandlingAttribute attrib)
			property.DefaultValueHandling = attrib.Handling;
		
		return property;
	}

	private JsonObjectContract CreateScriptableObject(Type objectType)
	{
		var contract = base.CreateObjectContract(objectType);
		
		// ScriptableObjects must come from CreateInstance, and the inherited Unity properties name
		// and hideFlags stay out of the JSON.
		contract.DefaultCreator = () => ScriptableObject.CreateInstance(objectType);
		contract.Properties.Remove("name");
		contract.Properties.Remove("hideFlags");

		return contract;
	}

	private static object ScriptableCreator(object[] args)
	{
		// args[0] is a type name, resolved through Binder.Instance.
		return ScriptableObject.CreateInstance(JsonExtensions.ResolveType(JsonSettings.Binder.Instance, (string)args[0]));
	}
}
