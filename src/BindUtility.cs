/// <summary>
/// 数据绑定辅助工具函数集合
/// </summary>
public class BindUtility
{
    /// <summary>
    /// 将 source 对象添加到 BindingManager 管理中
    /// </summary>
    /// <param name="source">要添加的对象</param>
    /// <param name="name">对象名称</param>
    public static void AddSource(object source, string name)
    {
        // A null source or a missing manager makes both helpers do nothing.
        if (source == null)
            return;

        Gravity.DataBinding.BindingManager manager = Gravity.DataBinding.BindingManager.Instance;
        if (manager != null)
        {
            // The first source registered under a name stays, and later ones under that name are
            // dropped without notice.
            if (manager.GetSource(name) != null)
                return;
            manager.AddSource(source, name);
        }
    }

    /// <summary>
    /// 从 BindingManager 管理中将添加的 source 对象移除
    /// </summary>
    /// <param name="source">要移除的对象</param>
    public static void RemoveSource(object source)
    {
        if (source == null)
            return;

        Gravity.DataBinding.BindingManager manager = Gravity.DataBinding.BindingManager.Instance;
        if (manager != null)
        {
            // Removal goes by object reference, not by name.
            manager.RemoveSource(source);
        }
    }
}
