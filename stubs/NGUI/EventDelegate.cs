// Stand-in for NGUI's EventDelegate (global): only its nested Callback delegate, which the scripts use
// as a plain no-argument callback type (src/BaseComponent.cs, src/BaseWindow1.cs, ...).
public class EventDelegate
{
    public delegate void Callback();
}
