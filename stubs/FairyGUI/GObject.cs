// Stand-in for FairyGUI (UI package runtime): GObject, the base of every UI element: name, state flags,
// position and size, sorting order, click and stage events, the as* casts, Dispose and a simulated
// click. Plain, no drawing.
using System;
using System.Linq;
using UnityEngine;

namespace FairyGUI
{
    public class GObject
    {
        private string mText = string.Empty;
        private int mSortingOrder;

        /// <summary>Controller-driven display (the "show" attribute): shown only on these pages.</summary>
        internal string showController;
        internal int[] showPages;

        public GObject()
        {
            onClick = new EventListener(this);
            onAddedToStage = new EventListener(this);
            onRemovedFromStage = new EventListener(this);
        }

        public string name { get; set; } = string.Empty;
        public GComponent parent { get; internal set; }
        public bool visible { get; set; } = true;
        public bool touchable { get; set; } = true;
        public bool grayed { get; set; }
        public bool enabled { get; set; } = true;
        public bool focusable { get; set; }
        public float x { get; set; }
        public float y { get; set; }
        public float width { get; private set; }
        public float height { get; private set; }
        public bool isDisposed { get; private set; }

        public EventListener onClick { get; }
        public EventListener onAddedToStage { get; }
        public EventListener onRemovedFromStage { get; }

        public virtual string text
        {
            get => mText;
            set => mText = value ?? string.Empty;
        }

        /// <summary>Children with a higher order sit above the others in their parent.</summary>
        public int sortingOrder
        {
            get => mSortingOrder;
            set
            {
                mSortingOrder = value;
                parent?.SortChildren();
            }
        }

        /// <summary>True while the object is in the tree under GRoot.</summary>
        public bool onStage
        {
            get
            {
                for (GObject obj = this; obj != null; obj = obj.parent)
                {
                    if (obj is GRoot)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public GComponent asCom => this as GComponent;
        public GButton asButton => this as GButton;
        public GLabel asLabel => this as GLabel;
        public GTextField asTextField => this as GTextField;
        public GRichTextField asRichTextField => this as GRichTextField;
        public GTextInput asTextInput => this as GTextInput;
        public GList asList => this as GList;
        public GProgressBar asProgress => this as GProgressBar;
        public GSlider asSlider => this as GSlider;
        public GGraph asGraph => this as GGraph;

        public void SetXY(float xv, float yv)
        {
            x = xv;
            y = yv;
        }

        public void SetSize(float wv, float hv)
        {
            width = wv;
            height = hv;
        }

        /// <summary>Centers the object on the stage (screen size in logical units).</summary>
        public void Center()
        {
            var stageWidth = Screen.width / UIContentScaler.scaleFactor;
            var stageHeight = Screen.height / UIContentScaler.scaleFactor;
            SetXY((int)((stageWidth - width) / 2), (int)((stageHeight - height) / 2));
        }

        /// <summary>Own visible flag and, with a "show" controller, its page.</summary>
        /// <summary>This object when it is shown and has the name; a component also searches its children.</summary>
        internal virtual GObject FindShown(string objName) => isShown && name == objName ? this : null;

        internal bool isShown
        {
            get
            {
                if (!visible)
                {
                    return false;
                }
                var controller = showController == null ? null : parent?.GetController(showController);
                return controller == null || showPages.Contains(controller.selectedIndex);
            }
        }

        /// <summary>On stage, and it and every parent shown, touchable and enabled.</summary>
        internal bool canTouch
        {
            get
            {
                for (GObject obj = this; obj != null; obj = obj.parent)
                {
                    if (obj is GRoot)
                    {
                        return true;
                    }
                    if (!obj.isShown || !obj.touchable || !obj.enabled)
                    {
                        return false;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// A user's tap (stand-in only). Only a shown, touchable, enabled object on the stage takes it:
        /// a check button flips selected and fires onChanged, then onClick fires; a list row goes to
        /// its list's SimulateClickItem. Gives false when the tap was not taken.
        /// </summary>
        public bool SimulateClick()
        {
            if (!canTouch)
            {
                Debug.Log($"GObject >> click on '{name}' ignored: not shown on stage, not touchable or disabled");
                return false;
            }
            if (parent is GList list)
            {
                return list.SimulateClickItem(list.children.IndexOf(this));
            }
            OnClick();
            onClick.Call();
            return true;
        }

        /// <summary>What a tap does to the object itself before onClick.</summary>
        internal virtual void OnClick()
        {
        }

        /// <summary>The text, value or selected state shown by GRoot.Describe, or null.</summary>
        internal virtual string DescribeValue()
        {
            return null;
        }

        public virtual void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            parent?.RemoveChild(this);
            isDisposed = true;
            onClick.Clear();
            onAddedToStage.Clear();
            onRemovedFromStage.Clear();
        }
    }
}
