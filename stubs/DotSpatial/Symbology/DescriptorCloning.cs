// Stand-in for DotSpatial.Symbology.Descriptor (DotSpatial is not served): the deep copy that
// Copy() makes of schemes, symbolizers and label layers; and, for CopyProperties, copies of the
// values it hands over plus the private state (fields written as [JsonProperty], e.g. a line's
// colour and width). The copy goes through the serializer stand-in; members marked [ShallowCopy]
// or left out of it ([JsonIgnore]) are shared with the original, as a shallow copy would.
using System;
using System.Collections;
using System.Reflection;
using DotSpatial.Serialization;
using Newtonsoft.Json;

namespace DotSpatial.Symbology
{
    public abstract partial class Descriptor : ICloneable
    {
        public virtual object Clone()
        {
            var json = JsonConvert.SerializeObject(this, SerializationSettings.Settings);
            var copy = JsonConvert.DeserializeObject(json, SerializationSettings.Settings);
            foreach (var property in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0) continue;
                if (property.GetCustomAttribute<ShallowCopy>(true) != null || property.GetCustomAttribute<JsonIgnoreAttribute>(true) != null)
                {
                    property.SetValue(copy, property.GetValue(this, null), null);
                }
            }
            return copy;
        }

        // The copied values are copies themselves (cloneable values cloned, lists rebuilt with
        // copied items), so the two objects do not share categories, symbols or settings
        // afterwards; [ShallowCopy] members and a copy from the object itself keep the references.
        private object CopyValue(PropertyInfo property, object value, object other)
        {
            if (ReferenceEquals(other, this) || value == null || value is string || property.GetCustomAttribute<ShallowCopy>(true) != null) return value;
            if (value is ICloneable cloneable) return cloneable.Clone();
            if (value is IList list && !value.GetType().IsArray && value.GetType().GetConstructor(Type.EmptyTypes) != null)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(item is ICloneable element ? element.Clone() : item);
                return copy;
            }
            return value;
        }

        private void CopyStateFields(object other)
        {
            for (var type = GetType(); type != null && type != typeof(Descriptor); type = type.BaseType)
            {
                if (!type.IsInstanceOfType(other)) continue;
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.GetCustomAttribute<JsonPropertyAttribute>() != null)
                    {
                        field.SetValue(this, field.GetValue(other));
                    }
                }
            }
        }
    }
}
