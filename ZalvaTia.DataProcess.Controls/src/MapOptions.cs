/*
 * Enumerates map interaction modes, with None as the zero default.
 */
namespace ZalvaTia.DataProcess.Controls;
public enum MapOptions
{
    None = 0,

    ZoomIn = 1,

    ZoomOut = 2,

    Pan = 3,

    FullExtent = 4,

    Select = 5,

    Query = 6
}
