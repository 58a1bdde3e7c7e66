// Stand-in for DotSpatial.Symbology.IDescriptor/Descriptor (DotSpatial is not served): copies the
// public read/write properties of another object of the same kind onto this one.
using System.Linq;
using System.Reflection;

namespace DotSpatial.Symbology
{
    public interface IDescriptor
    {
        void CopyProperties(object other);
    }

    public abstract partial class Descriptor : IDescriptor
    {
        public void CopyProperties(object other)
        {
            if (other == null) return;
            foreach (var property in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0) continue;
                var source = other.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(p => p.Name == property.Name && p.CanRead && property.PropertyType.IsAssignableFrom(p.PropertyType));
                if (source != null)
                {
                    property.SetValue(this, CopyValue(property, source.GetValue(other, null), other), null);
                }
            }
            CopyStateFields(other);
        }
    }
}
