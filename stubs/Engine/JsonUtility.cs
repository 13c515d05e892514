// Stand-in for the Unity engine: JSON of an object's serialized fields, through System.Text.Json.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions Compact = CreateOptions(false);
        static readonly JsonSerializerOptions Pretty = CreateOptions(true);

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
                return default(T);
            try
            {
                return JsonSerializer.Deserialize<T>(json, Compact);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            if (obj == null)
                return "";
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? Pretty : Compact);
        }

        static JsonSerializerOptions CreateOptions(bool indented)
        {
            // Nested classes are written here whether or not they carry [Serializable]; Unity
            // skips fields whose class lacks it.
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(FieldsOnly);
            return new JsonSerializerOptions
            {
                IncludeFields = true,
                NumberHandling = JsonNumberHandling.AllowReadingFromString,
                ReadCommentHandling = JsonCommentHandling.Skip,
                AllowTrailingCommas = true,
                WriteIndented = indented,
                IndentSize = 4,
                TypeInfoResolver = resolver,
            };
        }

        // Unity serializes fields only: the public ones and the private ones marked [SerializeField],
        // but not readonly or [NonSerialized] ones.
        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
                return;
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                var member = info.Properties[i].AttributeProvider;
                if (member is PropertyInfo || member is FieldInfo f && Skipped(f))
                    info.Properties.RemoveAt(i);
            }
            // Only private fields declared on this type itself come back here, so a private
            // [SerializeField] field of a base class is left out, whereas Unity serializes it.
            foreach (var field in info.Type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (!field.IsDefined(typeof(SerializeField)) || Skipped(field))
                    continue;
                var property = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
                property.Get = field.GetValue;
                property.Set = field.SetValue;
                info.Properties.Add(property);
            }
        }

        static bool Skipped(FieldInfo field)
        {
            return field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute));
        }
    }
}
