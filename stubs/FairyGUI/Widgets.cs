// Stand-in for FairyGUI (UI package runtime): the element kinds the code casts to: buttons (common and
// check), labels, text fields (plain, rich, input), lists (virtual, rows built from a row template),
// progress bars, sliders, images, graphs and the GoWrapper that puts a GameObject into a graph. Plain, no drawing.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace FairyGUI
{
    public delegate void ListItemRenderer(int index, GObject item);

    internal enum ButtonMode
    {
        Common,
        Check,
    }

    public class GButton : GComponent
    {
        internal ButtonMode mode = ButtonMode.Common;
        private string mTitle = string.Empty;

        public GButton()
        {
            onChanged = new EventListener(this);
        }

        public string title
        {
            get => mTitle;
            set => mTitle = value ?? string.Empty;
        }

        /// <summary>Setting it from code does not fire onChanged; a tap on a check button does.</summary>
        public bool selected { get; set; }

        public EventListener onChanged { get; }

        public override string text
        {
            get => title;
            set => title = value;
        }

        internal override void OnClick()
        {
            if (mode == ButtonMode.Check)
            {
                selected = !selected;
                onChanged.Call();
            }
        }

        internal override string DescribeValue()
        {
            var check = mode == ButtonMode.Check || parent is GList ? (selected ? "[x]" : "[ ]") : null;
            if (check == null)
            {
                return title;
            }
            return title.Length > 0 ? title + " " + check : check;
        }
    }

    public class GLabel : GComponent
    {
        private string mTitle = string.Empty;

        public string title
        {
            get => mTitle;
            set => mTitle = value ?? string.Empty;
        }

        public override string text
        {
            get => title;
            set => title = value;
        }

        internal override string DescribeValue()
        {
            return title;
        }
    }

    public class GTextField : GObject
    {
        internal override string DescribeValue()
        {
            return text;
        }
    }

    public class GRichTextField : GTextField
    {
    }

    public class GTextInput : GTextField
    {
    }

    /// <summary>A picture element (the stand-in draws nothing).</summary>
    public class GImage : GObject
    {
    }

    public class GGraph : GObject
    {
        internal GoWrapper nativeObject;

        /// <summary>Shows the wrapper's GameObject inside the graph (kept, nothing drawn).</summary>
        public void SetNativeObject(GoWrapper obj)
        {
            nativeObject = obj;
        }
    }

    /// <summary>Holds a GameObject for display inside a graph; Dispose destroys the held object.</summary>
    public class GoWrapper
    {
        internal GameObject wrapTarget;

        public GoWrapper(GameObject go)
        {
            wrapTarget = go;
        }

        public void SetWrapTarget(GameObject target, bool cloneMaterial)
        {
            wrapTarget = target;
        }

        public void Dispose()
        {
            if (wrapTarget != null)
            {
                UnityEngine.Object.Destroy(wrapTarget);
                wrapTarget = null;
            }
        }
    }

    public class GProgressBar : GComponent
    {
        private double mValue;

        public double max { get; set; } = 100;

        /// <summary>Kept between 0 and max.</summary>
        public double value
        {
            get => mValue;
            set => mValue = Math.Max(0, Math.Min(max, value));
        }

        internal override string DescribeValue()
        {
            return FormatValue(value) + "/" + FormatValue(max);
        }

        internal static string FormatValue(double number)
        {
            return number.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }

    public class GSlider : GComponent
    {
        private double mValue;

        public GSlider()
        {
            onChanged = new EventListener(this);
        }

        public double max { get; set; } = 100;

        /// <summary>Kept between 0 and max. Setting it from code does not fire onChanged.</summary>
        public double value
        {
            get => mValue;
            set => mValue = Math.Max(0, Math.Min(max, value));
        }

        /// <summary>Fires when the user drags the slider (simulate: set value, then onChanged.Call()).</summary>
        public EventListener onChanged { get; }

        internal override string DescribeValue()
        {
            return GProgressBar.FormatValue(value) + "/" + GProgressBar.FormatValue(max);
        }
    }

    public class GList : GComponent
    {
        private readonly List<GObject> pool = new List<GObject>();
        private int mSelectedIndex = -1;

        /// <summary>Builds one row from the list's row template (set by UIPackage).</summary>
        internal Func<GObject> itemFactory;
        internal bool isVirtual;

        public GList()
        {
            onClickItem = new EventListener(this);
        }

        /// <summary>Called for each row when numItems is set: (row index, row object).</summary>
        public ListItemRenderer itemRenderer { get; set; }

        /// <summary>Fires on a row tap with the row as the context's data.</summary>
        public EventListener onClickItem { get; }

        /// <summary>Setting it rebuilds the rows from the template and renders each through itemRenderer.</summary>
        public int numItems
        {
            get => children.Count;
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), $"GList >> '{name}': numItems {value}");
                }
                RemoveChildrenToPool();
                for (var i = 0; i < value; i++)
                {
                    AddChild(TakeRow());
                }
                if (mSelectedIndex >= value)
                {
                    mSelectedIndex = -1;
                }
                ShowSelection();
                for (var i = 0; i < value; i++)
                {
                    itemRenderer?.Invoke(i, children[i]);
                }
            }
        }

        /// <summary>The selected row, -1 for none; an index outside the rows selects none.</summary>
        public int selectedIndex
        {
            get => mSelectedIndex;
            set
            {
                mSelectedIndex = value >= 0 && value < children.Count ? value : -1;
                ShowSelection();
            }
        }

        public void SetVirtual()
        {
            isVirtual = true;
        }

        /// <summary>Takes every row off the list into the pool for reuse.</summary>
        public void RemoveChildrenToPool()
        {
            foreach (var row in children.ToArray())
            {
                RemoveChild(row);
                pool.Add(row);
            }
        }

        public void SelectNone()
        {
            selectedIndex = -1;
        }

        /// <summary>
        /// A user's tap on a row (stand-in only): the row is selected, its onClick fires, then
        /// onClickItem with the row as data. Gives false when the list can't take the tap.
        /// </summary>
        public bool SimulateClickItem(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                Debug.Log($"GList >> '{name}' has no row {index} ({children.Count} rows)");
                return false;
            }
            var row = children[index];
            if (!canTouch || !row.isShown || !row.touchable || !row.enabled)
            {
                Debug.Log($"GList >> tap on row {index} of '{name}' ignored: not shown on stage, not touchable or disabled");
                return false;
            }
            selectedIndex = index;
            row.onClick.Call();
            onClickItem.Call(row);
            return true;
        }

        internal override string DescribeValue()
        {
            return "selected " + mSelectedIndex;
        }

        private GObject TakeRow()
        {
            if (pool.Count > 0)
            {
                var row = pool[pool.Count - 1];
                pool.RemoveAt(pool.Count - 1);
                return row;
            }
            if (itemFactory == null)
            {
                throw new InvalidOperationException($"GList >> '{name}' has no row template (attribute item)");
            }
            return itemFactory();
        }

        private void ShowSelection()
        {
            for (var i = 0; i < children.Count; i++)
            {
                if (children[i] is GButton button)
                {
                    button.selected = i == mSelectedIndex;
                }
            }
        }
    }
}
