namespace Lorvatra
{
    /// <summary>
    /// 记录接口
    /// </summary>
    public interface IRecord
    {
    }
}
