// Stand-in for DotSpatial.Serialization.SerializeAttribute (DotSpatial is not served): names a
// member that DotSpatial's serializer writes.
using System;

namespace DotSpatial.Serialization
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class SerializeAttribute : Attribute
    {
        public SerializeAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
