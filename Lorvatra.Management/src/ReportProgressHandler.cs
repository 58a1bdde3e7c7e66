namespace Lorvatra.Management
{
    /// <summary>
    /// 进度回调
    /// </summary>
    /// <param name="caption">说明</param>
    /// <param name="value">当前值</param>
    /// <param name="max">最大值</param>
    public delegate void ReportProgressHandler(string caption, int value, int max);
}
