/*
 * Base for objects that notify bindings when a property changes; the event is excluded from
 * serialization, so its subscribers are not serialized along with the object.
 */
using System;
using System.ComponentModel;

namespace Lorvatra
{
  /// <summary>
  /// 通知类基类
  /// </summary>
  [Serializable]
  public class NotifyClass : INotifyPropertyChanged
  {
    /// <summary>
    /// 属性改变事件
    /// </summary>
    [field: NonSerialized]
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// 触发PropertyChanged事件
    /// </summary>
    /// <param name="propertyName"></param>
    public virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
      // With CallerMemberName, a call from a property without an argument passes that property's
      // name; with no subscribers nothing happens.
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
  }
}
