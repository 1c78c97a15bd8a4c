// Stand-in for FairyGUI's UIPackage and FairyGUI.Utils.XML: a package is our own plain XML view file read
// with Resources.Load<TextAsset>("UI/X") (src/Resources/UI/X.xml); CreateObject builds a fresh tree of a
// component from it. Format:
//   <package name="Main">
//     <component name="ExitUI">                        top-level items: component, button, label, progress, list,
//       <controller name="c1" pages="2"/>              and resources for loaders: <movieclip name=".." frames="13"
//       <transition name="t0" duration="0.5"/>          interval="0.1"/>, <image name=".."/>
//       <button name="btn_sure" mode="check"/>         children: component button label text richtext input image
//       <text name="txt" text="initial"/>              loader graph group progress list
//       <component name="win" src="OtherComponent"/>   src: built from that item of the same package, then this
//       <list name="list" item="item" layout="row"/>    element's own attributes and children are applied
//     </component>
//   </package>
// Attributes: name text title visible touchable grayed x y width height url value item layout mode selected
// opaque (a component's empty area takes touches unless opaque="false"), gear="c1:0,3" (a child shown only on
// those pages of its component's controller c1);
// controller pages = a count or comma-separated page names (default 2), selected = first page; transition
// duration in seconds (default 0.5). A group's children become members placed beside it in its component.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace FairyGUI
{
    public class UIPackage
    {
        static readonly Dictionary<string, UIPackage> byName = new Dictionary<string, UIPackage>();
        static readonly Dictionary<string, UIPackage> byPath = new Dictionary<string, UIPackage>();
        static readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        readonly Dictionary<string, XElement> items = new Dictionary<string, XElement>();

        public string name { get; }

        UIPackage(string name, XElement root)
        {
            this.name = name;
            foreach (var e in root.Elements())
                if (e.Attribute("name")?.Value is string n && !items.ContainsKey(n)) items[n] = e;
        }

        internal static void Forget() { byName.Clear(); byPath.Clear(); strings.Clear(); }

        // Adding the same path again gives the package already added.
        public static UIPackage AddPackage(string assetPath)
        {
            StageHub.Ensure();
            if (byPath.TryGetValue(assetPath, out var known)) return known;
            var asset = Resources.Load<TextAsset>(assetPath);
            // A file that cannot be loaded only logs an error and gives null in this stub, while
            // FairyGUI throws an exception when this happens during play.
            if (asset == null) { Debug.LogError("FairyGUI: Cannot load ui package in '" + assetPath + "'"); return null; }
            XElement root;
            try { root = XDocument.Parse(asset.text).Root; }
            catch (XmlException ex) { Debug.LogError("FairyGUI: bad package file '" + assetPath + "': " + ex.Message); return null; }
            string name = root.Attribute("name")?.Value ?? System.IO.Path.GetFileName(assetPath);
            if (!byName.TryGetValue(name, out var pkg)) byName[name] = pkg = new UIPackage(name, root);
            byPath[assetPath] = pkg;
            return pkg;
        }

        public static UIPackage GetByName(string name) => name != null && byName.TryGetValue(name, out var p) ? p : null;

        /// <summary>
        /// This stub joins the two names without looking anything up, so it never gives null;
        /// FairyGUI finds the package and the item, gives null when either is missing, and builds
        /// the url from their ids.
        /// </summary>
        public static string GetItemURL(string pkgName, string resName) => "ui://" + pkgName + "/" + resName;

        public static GObject CreateObject(string pkgName, string resName)
        {
            var pkg = GetByName(pkgName);
            if (pkg == null) { Debug.LogError("FairyGUI: package not found - " + pkgName); return null; }
            return pkg.CreateObject(resName);
        }

        public GObject CreateObject(string resName)
        {
            if (!items.TryGetValue(resName, out var item) || !IsComponentKind(item.Name.LocalName))
            {
                Debug.LogError("FairyGUI: resource not found - " + resName + " in " + name);
                return null;
            }
            return Build(item);
        }

        // Texts by "<component>-<child name>" keys, from <resources><string name="key">text</string></resources>;
        // they replace the view file's texts of objects built afterwards.
        public static void SetStringsSource(Utils.XML source)
        {
            strings.Clear();
            // Keys here pair the component's name with the child's name, while FairyGUI's string
            // keys pair a component's item id with an element id.
            foreach (var s in source.Elements("string"))
                if (s.GetAttribute("name") is string key) strings[key] = s.text;
        }

        internal static string NormalizeURL(string url, UIPackage context)
            => url.StartsWith("ui://") || context == null ? url : GetItemURL(context.name, url);

        internal static XElement FindItem(string url, out UIPackage pkg)
        {
            pkg = null;
            if (url == null || !url.StartsWith("ui://")) return null;
            string rest = url.Substring(5);
            int slash = rest.IndexOf('/');
            if (slash < 0) return null;
            pkg = GetByName(rest.Substring(0, slash));
            return pkg != null && pkg.items.TryGetValue(rest.Substring(slash + 1).TrimEnd('/'), out var item) ? item : null;
        }

        internal static GObject CreateObjectFromURL(string url, UIPackage context)
        {
            url = NormalizeURL(url, context);
            var item = FindItem(url, out var pkg);
            if (item == null || !IsComponentKind(item.Name.LocalName)) { Debug.LogError("FairyGUI: resource not found - " + url); return null; }
            return pkg.Build(item);
        }

        internal static bool IsComponentKind(string kind) => kind is "component" or "button" or "label" or "progress" or "list";

        internal GObject Build(XElement item)
        {
            var obj = Create(item, 0);
            if (obj != null) obj.resourceURL = GetItemURL(name, item.Attribute("name").Value);
            return obj;
        }

        GObject Create(XElement e, int depth)
        {
            GObject obj;
            switch (e.Name.LocalName)
            {
                case "component": obj = new GComponent(); break;
                case "button": obj = new GButton(); break;
                case "label": obj = new GLabel(); break;
                case "progress": obj = new GProgressBar(); break;
                case "list": obj = new GList { package = this }; break;
                case "text": obj = new GTextField(); break;
                case "richtext": obj = new GRichTextField(); break;
                case "input": obj = new GTextInput(); break;
                case "image": obj = new GImage(); break;
                case "loader": obj = new GLoader(); break;
                case "graph": obj = new GGraph(); break;
                case "group": obj = new GGroup(); break;
                default:
                    Debug.LogError("FairyGUI: unknown element <" + e.Name.LocalName + "> in package " + name);
                    obj = new GObject(); break;
            }
            if (obj is GComponent oc) oc.opaque = true;
            if (e.Attribute("src")?.Value is string src)
            {
                if (depth > 20) Debug.LogError("FairyGUI: src nested too deep at " + src + " in " + name);
                else if (items.TryGetValue(src, out var source))
                {
                    Fill(obj, source, depth + 1);
                    obj.resourceURL = GetItemURL(name, src);
                }
                else Debug.LogError("FairyGUI: resource not found - " + src + " in " + name);
            }
            Fill(obj, e, depth);
            return obj;
        }

        // Children first, then the attributes (so a title reaches a "title" child).
        void Fill(GObject obj, XElement e, int depth)
        {
            if (obj is GComponent com)
            {
                string owner = e.Attribute("name")?.Value ?? "";
                foreach (var c in e.Elements()) AddChildElement(com, owner, c, null, depth);
            }
            foreach (var a in e.Attributes())
            {
                string v = a.Value;
                switch (a.Name.LocalName)
                {
                    case "name": obj.name = v; obj.displayObject.name = v; break;
                    case "x": obj.x = F(v); break;
                    case "y": obj.y = F(v); break;
                    case "width": obj.width = F(v); break;
                    case "height": obj.height = F(v); break;
                    case "visible": obj.visible = B(v); break;
                    case "touchable": obj.touchable = B(v); break;
                    case "opaque": if (obj is GComponent co) co.opaque = B(v); break;
                    case "grayed": obj.grayed = B(v); break;
                    case "text": obj.text = v; break;
                    case "title": if (obj is GLabel l) l.title = v; break;
                    case "url": if (obj is GLoader ld) ld.url = v; break;
                    case "value": if (obj is GProgressBar p) p.value = F(v); break;
                    case "mode": if (obj is GButton bm) bm.checkMode = v == "check"; break;
                    case "selected": if (obj is GButton bs) bs.selected = B(v); break;
                    case "item": if (obj is GList li) li.defaultItem = NormalizeURL(v, this); break;
                    case "layout": if (obj is GList ll) { ll.horizontal = v == "row"; ll.Relayout(); } break;
                }
            }
        }

        void AddChildElement(GComponent com, string owner, XElement c, GGroup group, int depth)
        {
            switch (c.Name.LocalName)
            {
                case "controller":
                    string pages = c.Attribute("pages")?.Value ?? "2";
                    var names = int.TryParse(pages, out int n) ? Enumerable.Range(0, n).Select(i => i.ToString()) : pages.Split(',').Select(s => s.Trim());
                    var ctrl = new Controller(c.Attribute("name")?.Value ?? "", names);
                    com.AddController(ctrl);
                    if (c.Attribute("selected")?.Value is string sel) ctrl.selectedIndex = int.Parse(sel, CultureInfo.InvariantCulture);
                    return;
                case "transition":
                    com.AddTransition(new Transition(c.Attribute("name")?.Value ?? "", c.Attribute("duration") is XAttribute d ? F(d.Value) : 0.5f));
                    return;
            }
            var child = Create(c, depth);
            child.groupRef = group;
            if (strings.TryGetValue(owner + "-" + child.name, out var s)) child.text = s;
            com.AddChild(child);
            if (c.Attribute("gear")?.Value is string gear)
            {
                int colon = gear.IndexOf(':');
                var ctrl = colon > 0 ? com.GetController(gear.Substring(0, colon)) : null;
                if (ctrl == null) Debug.LogError("FairyGUI: bad gear '" + gear + "' on " + child.name + " in " + owner);
                else { child.gear = ctrl; child.gearPages = gear.Substring(colon + 1).Split(',').Select(p => p.Trim()).ToArray(); }
            }
            if (child is GGroup g)
                foreach (var m in c.Elements()) AddChildElement(com, owner, m, g, depth);
        }

        static float F(string v) => float.Parse(v, CultureInfo.InvariantCulture);
        static bool B(string v) => v == "true" || v == "1";
        internal static int IntAttr(XElement e, string n, int def) => e.Attribute(n) is XAttribute a ? int.Parse(a.Value, CultureInfo.InvariantCulture) : def;
        internal static float FloatAttr(XElement e, string n, float def) => e.Attribute(n) is XAttribute a ? F(a.Value) : def;
    }
}

namespace FairyGUI.Utils
{
    // A parsed XML element: its name, text, attributes and child elements.
    public class XML
    {
        readonly Dictionary<string, string> attributes = new Dictionary<string, string>();
        readonly List<XML> children = new List<XML>();

        public string name { get; private set; } = "";
        public string text { get; private set; } = "";

        // Text without any element (no '<') gives an empty node, as FairyGUI's lenient parser does.
        public XML(string xmlText)
        {
            if (string.IsNullOrEmpty(xmlText) || xmlText.IndexOf('<') < 0) return;
            Load(XDocument.Parse(xmlText).Root);
        }

        XML(XElement e) { Load(e); }

        void Load(XElement e)
        {
            name = e.Name.LocalName;
            text = e.Value;
            foreach (var a in e.Attributes()) attributes[a.Name.LocalName] = a.Value;
            foreach (var c in e.Elements()) children.Add(new XML(c));
        }

        public string GetAttribute(string attrName) => attributes.TryGetValue(attrName, out var v) ? v : null;
        public List<XML> Elements(string selector) => children.FindAll(c => c.name == selector);
    }
}
