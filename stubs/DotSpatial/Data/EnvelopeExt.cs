// Stand-in for DotSpatial.Data's envelope extension (DotSpatial is not served).
namespace DotSpatial.Data
{
    public static class EnvelopeExt
    {
        public static Extent ToExtent(this Envelope envelope)
        {
            if (envelope == null || envelope.IsNull) return new Extent();
            return new Extent(envelope.MinX, envelope.MinY, envelope.MaxX, envelope.MaxY);
        }
    }
}
