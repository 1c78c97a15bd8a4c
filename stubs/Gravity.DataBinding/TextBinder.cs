// Stand-in for the data-binding library's text binder (Gravity.DataBinding): on a uGUI Text, shows the value
// of the property its path names ("Source.Property") and follows its changes.
using UnityEngine;
using UnityEngine.UI;

namespace Gravity.DataBinding
{
    public class TextBinder : MonoBehaviour
    {
        public string path;
        Binding binding;

        public string Value { set { GetComponent<Text>().text = value; } }

        void Awake()
        {
            binding = new Binding(path, this, "Value");
            BindingUtility.AddBinding(binding, transform, out _);
        }

        void OnDestroy() => BindingUtility.RemoveBinding(binding, BindingUtility.FindDataContext(transform));
    }
}
