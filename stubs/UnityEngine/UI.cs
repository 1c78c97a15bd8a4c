// Stand-in for UnityEngine.UI (uGUI) and UnityEngine.EventSystems: the components keep their state (a Text
// its text, an Image its sprite and fill, a Slider its value), a Button's onClick runs its listeners when the
// host clicks it and the tap can reach it (no CanvasGroup above it refuses it), and a Graphic's mesh goes
// through VertexHelper so that mesh effects can change it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public int depth => canvas == null ? -1 : transform.GetSiblingIndex();
        public Canvas canvas => GetComponentInParent<Canvas>();
        public RectTransform rectTransform => transform as RectTransform ?? (RectTransform)gameObject.AddComponent(typeof(RectTransform));
        public virtual bool Raycast(Vector2 sp, Camera eventCamera) => isActiveAndEnabled;

        /// <summary>The quads this graphic draws, passed through its IMeshModifier components (mesh effects).</summary>
        public VertexHelper BuildMesh()
        {
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (var m in GetComponents<IMeshModifier>()) m.ModifyMesh(vh);
            return vh;
        }
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform.rect;
            vh.AddUIVertexQuad(Quad(r.xMin, r.yMin, r.xMax, r.yMax, color));
        }
        internal static UIVertex[] Quad(float x0, float y0, float x1, float y1, Color c)
        {
            var q = new UIVertex[4];
            var pts = new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
            var uvs = new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
            for (int i = 0; i < 4; i++) q[i] = new UIVertex { position = pts[i], color = c, uv0 = uvs[i] };
            return q;
        }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;

        // One quad a character, fontSize wide, each line fontSize lower; a line break gets an empty quad at
        // the end of its line, as the text generator gives.
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            int line = 0, col = 0;
            foreach (char c in text ?? "")
            {
                float x0 = col * fontSize, x1 = c == '\n' ? x0 : x0 + fontSize;
                vh.AddUIVertexQuad(Quad(x0, -(line + 1) * fontSize, x1, -line * fontSize, color));
                if (c == '\n') { line++; col = 0; } else col++;
            }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public void SetNativeSize()
        {
            if (sprite?.texture != null) rectTransform.sizeDelta = new Vector2(sprite.texture.width, sprite.texture.height);
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        // Why a tap does not reach it, as Unity's event system sees it (null when it does): it is inactive or not
        // interactable, or a CanvasGroup on it or above it does not block raycasts or is not interactable.
        string Refusal()
        {
            if (!isActiveAndEnabled) return "inactive";
            if (!interactable) return "not interactable";
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g == null || !g.enabled) continue;
                if (!g.blocksRaycasts) return "under " + g.name + ", whose CanvasGroup does not block raycasts";
                if (!g.interactable) return "under " + g.name + ", whose CanvasGroup is not interactable";
            }
            return null;
        }

        /// <summary>A tap, as the event system delivers it: the reason it is refused, or null once it has acted.</summary>
        internal string Press()
        {
            string why = Refusal();
            if (why == null) Pressed();
            return why;
        }

        protected virtual void Pressed() { }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        protected override void Pressed()
        {
            EventSystem.current?.SetSelectedGameObject(gameObject);
            onClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;
        bool on;
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(on); } }
        // A tap on the toggle: it flips; in a group it turns on and the group's others turn off.
        protected override void Pressed()
        {
            if (group == null || isOn) { if (group == null) isOn = !isOn; return; }
            foreach (var t in FindObjectsOfType<Toggle>()) if (t != this && t.group == group) t.isOn = false;
            isOn = true;
        }
    }

    public class ToggleGroup : UIBehaviour { }

    public class Slider : Selectable
    {
        public float maxValue = 1f;
        float v;
        public float value { get => v; set => v = Mathf.Clamp(value, 0, maxValue); }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
    }

    public class InputField : Selectable
    {
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);
        public OnValidateInput onValidateInput;
    }

    public interface IMeshModifier { void ModifyMesh(VertexHelper vh); }

    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public struct UIVertex
    {
        public Vector3 position, normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector2 uv0;
    }

    /// <summary>Vertices and triangle indices of a UI mesh.</summary>
    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();
        public int currentVertCount => verts.Count;
        public void Clear() { verts.Clear(); indices.Clear(); }
        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = verts[i];
        public void SetUIVertex(UIVertex vertex, int i) => verts[i] = vertex;
        public void AddTriangle(int a, int b, int c) { indices.Add(a); indices.Add(b); indices.Add(c); }
        public void AddUIVertexQuad(UIVertex[] quad)
        {
            int start = verts.Count;
            verts.AddRange(quad);
            AddTriangle(start, start + 1, start + 2);
            AddTriangle(start + 2, start + 3, start);
        }
        public void AddUIVertexStream(List<UIVertex> vs, List<int> idx)
        {
            int start = verts.Count;
            verts.AddRange(vs);
            foreach (int i in idx) indices.Add(start + i);
        }
        public void AddUIVertexTriangleStream(List<UIVertex> vs)
        {
            int start = verts.Count;
            verts.AddRange(vs);
            for (int i = 0; i < vs.Count; i++) indices.Add(start + i);
        }
        /// <summary>One vertex per triangle corner, in index order.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in indices) stream.Add(verts[i]);
        }
        public void Dispose() { }
    }

    public static class GraphicRegistry
    {
        public static IList<Graphic> GetGraphicsForCanvas(Canvas canvas)
            => canvas == null ? new List<Graphic>() : canvas.GetComponentsInChildren<Graphic>().Where(g => g.canvas == canvas).ToList();
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current => FindObjectOfType<EventSystem>();
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject go) => currentSelectedGameObject = go;
    }

    public class PointerEventData
    {
        public Vector2 position;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public BaseRaycaster module;
        public float distance, index;
        public int depth, sortingLayer, sortingOrder;
        public Vector2 screenPosition;
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract Camera eventCamera { get; }
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
        public virtual int sortOrderPriority => int.MinValue;
        public virtual int renderOrderPriority => int.MinValue;
    }
}
