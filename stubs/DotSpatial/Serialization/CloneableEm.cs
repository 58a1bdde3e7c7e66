// Stand-in for DotSpatial.Serialization.CloneableEm (DotSpatial is not served): Copy() of anything
// cloneable, typed as the caller's type.
using System;

namespace DotSpatial.Serialization
{
    public static class CloneableEm
    {
        public static T Copy<T>(this T original) where T : class, ICloneable
        {
            return original?.Clone() as T;
        }
    }
}
