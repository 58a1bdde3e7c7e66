/*
 * Layer for ISvOnlineSet data: the constructors hand the set or the file name to SvLayer, and
 * DataSet re-types SvLayer's data set.
 */
using System.Collections.Generic;
using DotSpatial.Data;
using DotSpatial.Symbology;
using Lorvatra.Data;

namespace Lorvatra.Symbology
{
  public class SvOnlineLayer : SvLayer, ISvOnlineLayer
  {
    public ISvOnlineSet DataSet
    {
      get { return base.DataSet as ISvOnlineSet; }
      // Goes through SvLayer.DataSet, so an unchanged value is ignored and OnDataSetChanged
      // updates visibility.
      set { base.DataSet = value; }
    }

    public SvOnlineLayer(string fileName, IProgressHandler progressHandler)
      : base(fileName, progressHandler)
    {
    }

    public SvOnlineLayer(ISvOnlineSet velritixSet)
      : base(velritixSet)
    {
    }

    public SvOnlineLayer(ISvOnlineSet velritixSet, ICollection<ILayer> container)
      : base(velritixSet, container)
    {
    }
  }
}
