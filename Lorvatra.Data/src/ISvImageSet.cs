namespace Lorvatra.Data
{
    /// <summary>
    /// Image package data set.
    /// </summary>
    public interface ISvImageSet : ISvDataSet
    {
    }
}
