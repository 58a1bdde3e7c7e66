/*
 * Declares a project's settings contract (a DotSpatial projection, a minimum and maximum level, a
 * save directory) and a two-value units enum.
 */
using DotSpatial.Projections;
using ZalvaTia.Resources;

namespace ZalvaTia.DataProcess.Configs
{
    public interface IProjectConfig : IBaseCopy
    {
        ProjectionInfo Projection { get; set; }

        int MinLevel { get; set; }

        int MaxLevel { get; set; }

        string SaveDirectory { get; set; }
    }

    public enum Units
    {
        Meters,

        Degree
    }
}
