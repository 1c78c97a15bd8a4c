/*
 * Shows a tip component loaded asynchronously; Type 0 writes Text into a rich text field and
 * disposes after transition t0, Type 1 swaps graph n1 for a UI_4 prefab instance and disposes
 * after two seconds.
 */
using FairyGUI;
using UnityEngine;

public class TipUI : BaseSprite
{
    private int Type;
    private string Text = "";

    public TipUI(int Type = 0, string Text = "")
    {
        Debug.Log("打开TipUI");
        this.Type = Type;
        this.Text = Text;
        createUIAsync("Hongbao", "Tip", uiComplete, false, "Guide", false);
    }

    private void uiComplete(object _data)
    {
        if (Type == 0)
        {
            mainView.GetChild("n3").asCom.GetChild("title").asRichTextField.text = Text;
            mainView.GetTransition("t0").Play(Dispose);
        }

        if (Type == 1)
        {
            GameObject child = Object.Instantiate(Resources.Load<GameObject>("UI_4"));
            // The graph's old display object is disposed before the wrapper replaces it.
            mainView.GetChild("n1").asGraph.displayObject.Dispose();
            mainView.GetChild("n1").asGraph.SetNativeObject(new GoWrapper(child));
            child.transform.localPosition = new Vector3(0, 0, 0);
            child.transform.localScale = new Vector3(100, 100, 100);
            child.transform.localRotation = Quaternion.identity;
            doOnce(2, c => { Dispose(); });
        }
    }

    /// <summary>
    /// Adds a further one-second delay, so a Type 1 tip disappears about three seconds after the UI
    /// is ready.
    /// </summary>
    private void Dispose()
    {
        doOnce(1, c => { dispose(); });
    }
}
