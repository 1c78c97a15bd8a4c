// Stand-in for the data-binding library's button binder (Gravity.DataBinding): on a uGUI Button, a tap runs
// the command its path names ("Source.Command"), as the scenes' buttons do.
using UnityEngine;
using UnityEngine.UI;

namespace Gravity.DataBinding
{
    public class CommandBinder : MonoBehaviour
    {
        public string path;
        Binding binding;

        public ICommand Command { get; set; }

        void Awake()
        {
            binding = new Binding(path, this, "Command");
            BindingUtility.AddBinding(binding, transform, out _);
            GetComponent<Button>().onClick.AddListener(() => Command?.Execute(null));
        }

        void OnDestroy() => BindingUtility.RemoveBinding(binding, BindingUtility.FindDataContext(transform));
    }
}
