/// <summary>
/// 事件回调：EventManager、BaseVo、BaseVo1 和 ADManager 的监听都是这个形状
/// </summary>
public delegate void Event_CallBack(object data);
