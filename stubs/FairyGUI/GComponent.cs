// Stand-in for FairyGUI (UI package runtime): GComponent (children and controllers), Controller (pages
// and the selected page) and GRoot (the stage), with the stage's text description and look-ups used by
// the example and the tests. Plain, no drawing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace FairyGUI
{
    public class GComponent : GObject
    {
        internal readonly List<GObject> children = new List<GObject>();
        internal readonly List<Controller> controllers = new List<Controller>();

        public bool fairyBatching { get; set; }

        /// <summary>The direct child with this name, or null.</summary>
        public GObject GetChild(string childName)
        {
            return children.Find(child => child.name == childName);
        }

        /// <summary>Stand-in for tests: the number of children (for a list, its rows).</summary>
        public int numChildren => children.Count;

        /// <summary>Stand-in for tests: the child at this index (for a list, its row).</summary>
        public GObject GetChildAt(int index)
        {
            return children[index];
        }

        /// <summary>The controller with this name, or null.</summary>
        public Controller GetController(string controllerName)
        {
            return controllers.Find(controller => controller.name == controllerName);
        }

        /// <summary>Adds on top of the children of the same sorting order; a present child moves to the top.</summary>
        public GObject AddChild(GObject child)
        {
            if (child.parent == this)
            {
                children.Remove(child);
                children.Add(child);
                SortChildren();
                return child;
            }
            child.parent?.RemoveChild(child);
            children.Add(child);
            child.parent = this;
            SortChildren();
            if (child.onStage)
            {
                child.onAddedToStage.Call();
            }
            return child;
        }

        /// <summary>Removes a child of this component; anything else is left alone.</summary>
        public GObject RemoveChild(GObject child)
        {
            if (child == null || child.parent != this)
            {
                return child;
            }
            var wasOnStage = child.onStage;
            children.Remove(child);
            child.parent = null;
            if (wasOnStage)
            {
                child.onRemovedFromStage.Call();
            }
            return child;
        }

        /// <summary>Removes every child (used to clear the stage between tests).</summary>
        public void RemoveChildren()
        {
            foreach (var child in children.ToArray())
            {
                RemoveChild(child);
            }
        }

        internal void AddController(Controller controller)
        {
            controller.parent = this;
            controllers.Add(controller);
        }

        /// <summary>Stable order by sortingOrder: equal orders keep the order they were added in.</summary>
        internal void SortChildren()
        {
            var sorted = children.OrderBy(child => child.sortingOrder).ToList();
            children.Clear();
            children.AddRange(sorted);
        }

        internal void DescribeChildren(StringBuilder builder, int depth)
        {
            var indent = new string(' ', depth * 2);
            foreach (var controller in controllers)
            {
                builder.Append(indent).Append(controller.name).Append(" = ").Append(controller.selectedIndex)
                    .Append(" (").Append(controller.selectedPage).AppendLine(")");
            }
            for (var i = 0; i < children.Count; i++)
            {
                var child = children[i];
                if (!child.isShown)
                {
                    continue;
                }
                builder.Append(indent);
                if (this is GList)
                {
                    builder.Append('#').Append(i).Append(' ');
                }
                builder.Append(child.name);
                var value = child.DescribeValue();
                if (!child.enabled)
                {
                    value = value == null ? "(disabled)" : value + " (disabled)";
                }
                if (!string.IsNullOrEmpty(value))
                {
                    builder.Append(": ").Append(value.Replace("\r", "").Replace("\n", "\\n"));
                }
                builder.AppendLine();
                if (child is GComponent component)
                {
                    component.DescribeChildren(builder, depth + 1);
                }
            }
        }

        /// <summary>Depth-first search among shown objects, this one included.</summary>
        internal override GObject FindShown(string objName)
        {
            if (!isShown)
            {
                return null;
            }
            if (name == objName)
            {
                return this;
            }
            foreach (var child in children)
            {
                var found = child.FindShown(objName);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal Controller FindShownController(string controllerName)
        {
            if (!isShown)
            {
                return null;
            }
            var controller = GetController(controllerName);
            foreach (var child in children)
            {
                if (controller != null)
                {
                    break;
                }
                controller = (child as GComponent)?.FindShownController(controllerName);
            }
            return controller;
        }

        public override void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            foreach (var child in children.ToArray())
            {
                child.Dispose();
            }
            base.Dispose();
        }
    }

    public class Controller
    {
        private readonly string[] pages;
        private int mSelectedIndex;

        internal Controller(string name, string[] pages)
        {
            this.name = name;
            this.pages = pages;
            mSelectedIndex = pages.Length > 0 ? 0 : -1;
            onChanged = new EventListener(this);
        }

        public string name { get; }
        public GComponent parent { get; internal set; }

        /// <summary>Fires when selectedIndex is set to another page.</summary>
        public EventListener onChanged { get; }

        /// <summary>Setting it to another page fires onChanged; -1 selects no page.</summary>
        public int selectedIndex
        {
            get => mSelectedIndex;
            set
            {
                if (value == mSelectedIndex)
                {
                    return;
                }
                SetSelectedIndex(value);
                onChanged.Call();
            }
        }

        internal string selectedPage => mSelectedIndex >= 0 ? pages[mSelectedIndex] : string.Empty;

        /// <summary>Selects a page without firing onChanged.</summary>
        public void SetSelectedIndex(int value)
        {
            if (value < -1 || value >= pages.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(value),
                    $"Controller >> '{name}' has {pages.Length} pages, no page {value}");
            }
            mSelectedIndex = value;
        }
    }

    public class GRoot : GComponent
    {
        private static GRoot sInst;

        private GRoot()
        {
            name = "GRoot";
        }

        /// <summary>The stage: AddChild shows a page, RemoveChild takes it away.</summary>
        public static GRoot inst => sInst ?? (sInst = new GRoot());

        /// <summary>
        /// Stand-in only: each shown page on the stage (top of the stage last) as "== Page ==", then
        /// its controllers ("name = index (page)") and its shown children, indented per level, as
        /// "name: text", "name: value/max", "name: title [x]" (check buttons), list rows as "#i name".
        /// </summary>
        public string Describe()
        {
            var builder = new StringBuilder();
            foreach (var page in children)
            {
                if (!page.isShown)
                {
                    continue;
                }
                builder.Append("== ").Append(page.name).AppendLine(" ==");
                (page as GComponent)?.DescribeChildren(builder, 1);
            }
            return builder.ToString();
        }

        /// <summary>Stand-in only: the shown object with this name, searching the topmost page first.</summary>
        public GObject FindVisible(string objName)
        {
            for (var i = children.Count - 1; i >= 0; i--)
            {
                var found = children[i].FindShown(objName);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>Stand-in only: the controller with this name in a shown component, topmost page first.</summary>
        public Controller FindController(string controllerName)
        {
            for (var i = children.Count - 1; i >= 0; i--)
            {
                var found = (children[i] as GComponent)?.FindShownController(controllerName);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
