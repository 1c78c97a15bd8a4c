// Stand-in for the data-binding library's active-state binder (Gravity.DataBinding): its object is shown while
// the bool property its path names ("Source.Property") is true and hidden while it is false (the other way
// round with invert), following its changes.
using UnityEngine;

namespace Gravity.DataBinding
{
    public class ActiveBinder : MonoBehaviour
    {
        public string path;
        public bool invert;
        Binding binding;

        public bool Active { set { gameObject.SetActive(value != invert); } }

        void Awake()
        {
            binding = new Binding(path, this, "Active");
            BindingUtility.AddBinding(binding, transform, out _);
        }

        void OnDestroy() => BindingUtility.RemoveBinding(binding, BindingUtility.FindDataContext(transform));
    }
}
