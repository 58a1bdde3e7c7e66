using DotSpatial.Data;

namespace Lorvatra.Data
{
  /// <summary>
  /// Opens packages as data sets through SvDataProvider.
  /// </summary>
  public class SvDataManager
  {
    private static SvDataManager _defaultDataManager;

    public static SvDataManager DefaultDataManager
    {
      get { return _defaultDataManager ?? (_defaultDataManager = new SvDataManager()); }
      set { _defaultDataManager = value; }
    }

    public IProgressHandler ProgressHandler { get; set; }

    /// <summary>
    /// Opens the package the way SvDataProvider.Open does (null for a type it does not know); the
    /// provider hands the progress handler to the data set before the set opens.
    /// </summary>
    public ISvDataSet OpenVelritix(string fileName, IProgressHandler progressHandler)
    {
      var provider = new SvDataProvider { ProgressHandler = progressHandler };
      return provider.Open(fileName);
    }

    public ISvDataSet CreateVelritix(string fileName)
    {
      return new SvDataProvider { ProgressHandler = ProgressHandler }.Create(fileName);
    }
  }
}
