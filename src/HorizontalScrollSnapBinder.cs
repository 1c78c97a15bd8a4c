/*
 * Connects a HorizontalScrollSnap on the same object to a data context through two optional
 * bindings: sourcePath targets CurrentPage and changeSourcePath targets ChangePage. The page flows
 * back to the source only when a swipe ends, through UpdateSource. Values pushed into ChangePage
 * move the control to that page.
 */
using Gravity.DataBinding;
using UnityEngine;
using UnityEngine.UI.Extensions;

public class HorizontalScrollSnapBinder : MonoBehaviour
{
    public string sourcePath;
    public string changeSourcePath;

    private HorizontalScrollSnap scrollSnap;
    private Binding binding;
    private Binding changeBinding;
    private IDataContext dataContext;

    /// <summary>
    /// Reads the snap's current page for the source. Writes from the binding are ignored, so this
    /// binding only carries the page outward.
    /// </summary>
    public int CurrentPage
    {
        get { return scrollSnap.CurrentPage; }
        set
        {
        }
    }

    public int ChangePage
    {
        set
        {
            // Records the page as StartingScreen as well as scrolling to it.
            scrollSnap.StartingScreen = value;
            scrollSnap.GoToScreen(value);
        }

        get { return scrollSnap.CurrentPage; }
    }

    void Start()
    {
        this.scrollSnap = GetComponent<HorizontalScrollSnap>();
        this.scrollSnap.OnSelectionChangeEndEvent.AddListener(OnSelectionPageChangeEnd);
        this.scrollSnap.OnSelectionPageChangedEvent.AddListener(OnSelectionPageChanged);

        if (!string.IsNullOrEmpty(sourcePath))
            this.binding = new Binding(sourcePath, this, "CurrentPage");

        if(!string.IsNullOrEmpty(changeSourcePath))
            this.changeBinding = new Binding(changeSourcePath, this, "ChangePage");

        // The context is searched for starting from this transform. Without one, the bindings are
        // created but never registered.
        dataContext = BindingUtility.FindDataContext(transform);
        if (dataContext == null)
        {
            Debug.LogError("Failed to find DataContext", gameObject);
            return;
        }

        dataContext.AddBinding(binding);
        dataContext.AddBinding(changeBinding);
    }

    void OnDestroy()
    {
        if (this.scrollSnap != null)
        {
            this.scrollSnap.OnSelectionChangeEndEvent.RemoveListener(OnSelectionPageChangeEnd);
            this.scrollSnap.OnSelectionPageChangedEvent.RemoveListener(OnSelectionPageChanged);
        }

        if (dataContext != null)
        {
            dataContext.RemoveBinding(binding);
            dataContext.RemoveBinding(changeBinding);
        }
    }

    /// <summary>
    /// Pushes the page into the source once the snap settles, and does nothing when sourcePath was
    /// empty.
    /// </summary>
    private void OnSelectionPageChangeEnd(int current)
    {
        if (binding == null)
        {
            return;
        }

        binding.UpdateSource();
    }

    private void OnSelectionPageChanged(int current)
    {

    }
}
