// Stand-in for FairyGUI (UI package runtime): UIPackage loads plain XML package files from Resources
// and builds objects from them; the language branch and the strings source are kept. Also UIConfig,
// UIContentScaler and FontManager (blank placeholder fonts kept by name). Plain, no drawing.
//
// Package file (Resources/<path>.xml):
//   <package name="Download">
//     <component name="Main">                       a top-level element is a resource (CreateObject)
//       <controller name="c" pages="a,b" selected="0"/>
//       <text name="txtTips" text="..."/>           one element per child: its kind and name
//       <button name="ok" title="OK" mode="check" show="c:0,1"/>
//       <list name="rows" item="Row"/>              rows are built from the resource "Row"
//       <component name="bar" src="Bar"/>           a copy of the resource "Bar", renamed
//     </component>
//   </package>
// Kinds: component, button, label, text, richtext, input, list, progress, slider, image, graph, object.
// Attributes: name, visible, touchable, enabled, grayed, x, y, width, height, text, title, selected,
// mode (common|check), value, max, sortingOrder, item, src, show ("controller:page,page": shown only
// on those pages of the parent's controller).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    public class UIPackage
    {
        private static readonly Dictionary<string, UIPackage> packages = new Dictionary<string, UIPackage>();
        private readonly Dictionary<string, XML> resources = new Dictionary<string, XML>();

        private UIPackage(string name, string assetPath, XML source)
        {
            this.name = name;
            this.assetPath = assetPath;
            foreach (var item in source.Elements())
            {
                resources[item.GetAttribute("name", string.Empty)] = item;
            }
        }

        public string name { get; }
        public string assetPath { get; }

        /// <summary>The language branch ("" for the main one); kept, packages load the same.</summary>
        public static string branch { get; set; } = string.Empty;

        /// <summary>The strings source last given to SetStringsSource (kept, not applied).</summary>
        public static XML stringsSource { get; private set; }

        /// <summary>Loads Resources/<assetPath>.* once; a package already added by that path is returned.</summary>
        public static UIPackage AddPackage(string assetPath)
        {
            var added = packages.Values.FirstOrDefault(package => package.assetPath == assetPath);
            if (added != null)
            {
                return added;
            }
            var asset = Resources.Load<TextAsset>(assetPath);
            if (asset == null)
            {
                throw new ArgumentException($"UIPackage >> package not found in Resources: {assetPath}");
            }
            var source = new XML(asset.text);
            var pkg = new UIPackage(source.GetAttribute("name", Path.GetFileName(assetPath)), assetPath, source);
            packages[pkg.name] = pkg;
            Debug.Log($"UIPackage >> added {pkg.name} from {assetPath}, branch={branch}");
            return pkg;
        }

        /// <summary>A new object built from the package's resource, or null (logged) when missing.</summary>
        public static GObject CreateObject(string pkgName, string resName)
        {
            if (!packages.TryGetValue(pkgName, out var pkg))
            {
                Debug.LogError($"UIPackage >> package not added: {pkgName}");
                return null;
            }
            if (!pkg.resources.TryGetValue(resName, out var item))
            {
                Debug.LogError($"UIPackage >> no resource {resName} in package {pkgName}");
                return null;
            }
            return pkg.Build(item);
        }

        public static void RemoveAllPackages()
        {
            packages.Clear();
            Debug.Log("UIPackage >> removed all packages");
        }

        public static void SetStringsSource(XML source)
        {
            stringsSource = source;
            Debug.Log($"UIPackage >> strings source set: {source?.Elements().Count ?? 0} strings");
        }

        private GObject Build(XML element)
        {
            var body = element;
            var src = element.GetAttribute("src");
            if (src != null && !resources.TryGetValue(src, out body))
            {
                throw new ArgumentException($"UIPackage >> {name}: no resource {src} for '{element.GetAttribute("name")}'");
            }
            var obj = NewObject(body.name);
            Apply(obj, body);
            if (body != element)
            {
                Apply(obj, element);
            }
            if (obj is GComponent component)
            {
                foreach (var child in body.Elements())
                {
                    if (child.name == "controller")
                    {
                        var pages = child.GetAttribute("pages", string.Empty)
                            .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                            .Select(page => page.Trim()).ToArray();
                        var controller = new Controller(child.GetAttribute("name", string.Empty), pages);
                        controller.SetSelectedIndex(int.Parse(child.GetAttribute("selected", pages.Length > 0 ? "0" : "-1")));
                        component.AddController(controller);
                    }
                    else
                    {
                        component.AddChild(Build(child));
                    }
                }
            }
            return obj;
        }

        private GObject NewObject(string kind)
        {
            switch (kind)
            {
                case "component": return new GComponent();
                case "button": return new GButton();
                case "label": return new GLabel();
                case "text": return new GTextField();
                case "richtext": return new GRichTextField();
                case "input": return new GTextInput();
                case "list": return new GList();
                case "progress": return new GProgressBar();
                case "slider": return new GSlider();
                case "graph": return new GGraph();
                case "image": return new GImage();
                case "object": return new GObject();
                default: throw new ArgumentException($"UIPackage >> {name}: unknown kind <{kind}>");
            }
        }

        private void Apply(GObject obj, XML element)
        {
            obj.name = element.GetAttribute("name", obj.name);
            obj.visible = Flag(element, "visible", obj.visible);
            obj.touchable = Flag(element, "touchable", obj.touchable);
            obj.enabled = Flag(element, "enabled", obj.enabled);
            obj.grayed = Flag(element, "grayed", obj.grayed);
            obj.SetXY(Number(element, "x", obj.x), Number(element, "y", obj.y));
            obj.SetSize(Number(element, "width", obj.width), Number(element, "height", obj.height));
            obj.sortingOrder = (int)Number(element, "sortingOrder", obj.sortingOrder);
            obj.text = element.GetAttribute("text", element.GetAttribute("title", obj.text));
            var show = element.GetAttribute("show");
            if (show != null)
            {
                var parts = show.Split(':');
                obj.showController = parts[0];
                obj.showPages = parts[1].Split(',').Select(page => int.Parse(page.Trim())).ToArray();
            }
            if (obj is GButton button)
            {
                button.selected = Flag(element, "selected", button.selected);
                var mode = element.GetAttribute("mode");
                if (mode != null)
                {
                    button.mode = mode == "check" ? ButtonMode.Check : ButtonMode.Common;
                }
            }
            else if (obj is GProgressBar progress)
            {
                progress.max = Number(element, "max", (float)progress.max);
                progress.value = Number(element, "value", (float)progress.value);
            }
            else if (obj is GSlider slider)
            {
                slider.max = Number(element, "max", (float)slider.max);
                slider.value = Number(element, "value", (float)slider.value);
            }
            else if (obj is GList list && element.GetAttribute("item") != null)
            {
                var item = element.GetAttribute("item");
                list.itemFactory = () => Build(resources.TryGetValue(item, out var row) ? row
                    : throw new ArgumentException($"UIPackage >> {name}: no row resource {item}"));
            }
        }

        private static bool Flag(XML element, string attrName, bool defValue)
        {
            var value = element.GetAttribute(attrName);
            return value == null ? defValue : value == "true";
        }

        private static float Number(XML element, string attrName, float defValue)
        {
            var value = element.GetAttribute(attrName);
            return value == null ? defValue : float.Parse(value, CultureInfo.InvariantCulture);
        }
    }

    public static class UIConfig
    {
        /// <summary>Name of the font used where an element names none.</summary>
        public static string defaultFont = string.Empty;
    }

    public class UIContentScaler
    {
        /// <summary>Logical units per screen pixel; 1 in the stand-in.</summary>
        public static float scaleFactor = 1;
    }

    /// <summary>A font handle; the stand-in's fonts are blank placeholders that only carry a name.</summary>
    public class BaseFont
    {
        internal BaseFont(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public static class FontManager
    {
        private static readonly Dictionary<string, BaseFont> fonts = new Dictionary<string, BaseFont>();

        /// <summary>The font registered under this name, else a blank placeholder kept under it.</summary>
        public static BaseFont GetFont(string name)
        {
            if (!fonts.TryGetValue(name, out var font))
            {
                font = new BaseFont(name);
                fonts[name] = font;
            }
            return font;
        }

        public static void RegisterFont(BaseFont font, string alias)
        {
            fonts[alias] = font;
            Debug.Log($"FontManager >> registered {font.name} as {alias}");
        }
    }
}
