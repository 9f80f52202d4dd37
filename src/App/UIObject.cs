/*
 * Wraps one FairyGUI component named as "Package.Page". The constructor splits the name, and
 * StartLoad adds the package, creates the page, sizes it to the screen and raises onCreate.
 * StartLoad also forwards the component's stage events to onShown and onHide. AddToStage and
 * RemoveFromStage add the component to GRoot or take it off, and Dispose raises onDestroy once and
 * then disposes the component. Create calls StartLoad before it returns, so onCreate handlers
 * added to the returned object never see that event.
 */
using FairyGUI;
using UnityEngine;
using System;
namespace App
{
    public class UIObject : IDisposable
    {
        /// <summary>
        /// The events below add to and remove from these private delegates, so the class can invoke
        /// them from its own handlers.
        /// </summary>
        private System.Action<UIObject> mActionCreate;
        private System.Action<UIObject> mActionDestroy;
        private System.Action<UIObject> mActionShown;
        private System.Action<UIObject> mActionHide;
        private bool isDisposed = false;

        /// <summary>
        ///  初始化UI物体。UI是异步加载回调的。
        /// </summary>
        /// <param name="viewName"></param>
        /// <returns></returns>
        public static UIObject Create(string viewName)
        {
            UIObject uiobject = new UIObject(viewName);
            uiobject.StartLoad();
            return uiobject;

        }

        public event Action<UIObject> onCreate
        {
            add { mActionCreate += value; }
            remove { mActionCreate -= value; }
        }

        public event Action<UIObject> onDestroy
        {
            add { mActionDestroy += value; }
            remove { mActionDestroy -= value; }
        }

        public event Action<UIObject> onShown
        {
            add { mActionShown += value; }
            remove { mActionShown -= value; }
        }

        public event Action<UIObject> onHide
        {
            add { mActionHide += value; }
            remove { mActionHide -= value; }
        }


        public string ViewName { get; }
        public string PageName { get; }
        public string PackageName { get; }
        /// <summary>
        /// True only when StartLoad got a component; every stage operation checks it first.
        /// </summary>
        public bool Initialized { get; private set; }
        public GComponent Component { get; private set; }


        protected UIObject(string viewName)
        {
            Initialized = false;
            ViewName = viewName;

            // For example, "Download.UpdateBoxPage" gives package "Download" and page
            // "UpdateBoxPage". With "a.b.c", parts after the second are ignored, and a name
            // without a dot throws.
            string[] components = viewName.Split('.');
            if (components.Length < 2)
            {
                throw new System.ArgumentException("UIObject: invalid view name '" + viewName + "'");
            }
            PackageName = components[0];
            PageName = components[1];
        }

        public void StartLoad()
        {
            string rootbundle = "";
            // The package name is used both as the folder and as the file name inside ui/atlas.
            UIPackage.AddPackage($"ui/atlas/{ rootbundle }{ PackageName }/{ PackageName}");
            // asCom yields null when the created object is not a component; then Initialized stays
            // false and only an error is logged.
            Component = UIPackage.CreateObject(PackageName, PageName).asCom;

            if (Component != null)
            {
                Initialized = true;
                Component.Center();
                Component.fairyBatching = true;
                // Runs after Center, so the page ends at 0,0 and covers the whole screen.
                ScreenSizeChanged(Component);
            }

            if (Initialized)
            {
                if (mActionCreate != null)
                {
                    mActionCreate(this);
                }

                // Stage hooks exist only for an initialized component, so onShown and onHide never
                // fire for a page that failed to load.
                Component.onAddedToStage.Add(OnAddedToStage);
                Component.onRemovedFromStage.Add(OnRemovedFromStage);

            }
            else
            {
                Debug.LogError("UIObject.CreateComponent() error." + this.ViewName);
            }
        }

        private void OnAddedToStage()
        {
            if (mActionShown != null)
            {
                mActionShown(this);
            }
        }

        private void OnRemovedFromStage()
        {
            if (mActionHide != null)
            {
                mActionHide(this);
            }
        }

        private void ScreenSizeChanged(GComponent ui)
        {
            if (ui != null)
            {
                // Converts screen pixels to UI units and rounds up. For example, a 1000-pixel
                // screen width with scale factor 1.5 gives 666.67, which becomes 667.
                var width = Mathf.CeilToInt(Screen.width / UIContentScaler.scaleFactor);
                var height = Mathf.CeilToInt(Screen.height / UIContentScaler.scaleFactor);
                ui.SetXY(0, 0);
                ui.SetSize(width, height);
            }
        }

        /// <summary>
        /// 在界面上显示 使用addChild方式
        /// </summary>
        public virtual void AddToStage(bool fullscreen = true)
        {
            if (!Initialized)
            {
                Debug.LogError("UIObject.AddToStage(): not initialized." + this.ViewName);
                return;
            }


            // Added as the last child of GRoot, so it draws above children added earlier.
            GRoot.inst.AddChild(this.Component);
        }

        /// <summary>
        /// 移 除UI界面
        /// </summary>
        public virtual void RemoveFromStage()
        {
            if (!Initialized)
            {
                Debug.LogError("UIObject.RemoveFromStage(): not initialized." + this.ViewName);
                return;
            }

            GRoot.inst.RemoveChild(this.Component);
        }

        /// <summary>
        /// isDisposed makes a second call do nothing, so onDestroy handlers run at most once.
        /// </summary>
        public void Dispose()
        {
            if (!isDisposed)
            {
                isDisposed = true;
                if (mActionDestroy != null)
                {
                    mActionDestroy(this);
                }

                Component?.Dispose();
                Component = null;
            }

        }
    }

}
