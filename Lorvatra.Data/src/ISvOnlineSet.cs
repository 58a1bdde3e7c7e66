namespace Lorvatra.Data
{
    /// <summary>
    /// Online package data set.
    /// </summary>
    public interface ISvOnlineSet : ISvDataSet
    {
    }
}
