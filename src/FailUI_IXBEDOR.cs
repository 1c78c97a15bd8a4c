
/*
 * 失败界面
 */
public class FailUI_IXBEDOR : BaseSprite
{
    public FailUI_IXBEDOR() : base()
    {
        createUIAsync("MainView_IXBEDOR", "FailUI", uiComplete, false, "Sprite", true);
    }

    /// <summary>
    /// Runs once the view has loaded; it wires no buttons or handlers.
    /// </summary>
    private void uiComplete(object _data)
    {

    }
}
