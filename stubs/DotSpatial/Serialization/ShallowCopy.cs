// Stand-in for DotSpatial.Serialization.ShallowCopy (DotSpatial is not served): marks a property
// that is shared by reference, neither copied deeply nor serialised.
using System;

namespace DotSpatial.Serialization
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ShallowCopy : Attribute
    {
    }
}
