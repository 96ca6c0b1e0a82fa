// Stand-in for Android (Mono.Android): views, view groups, menus, inflaters and the window. Layouts
// and menus are read from the app's Resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public interface IViewParent { }

    public class View : Java.Lang.Object
    {
        readonly Dictionary<int, Java.Lang.Object> mTags = new Dictionary<int, Java.Lang.Object>();

        public View(Context context) : this(context, null) { }

        public View(Context context, IAttributeSet attrs)
        {
            Context = context;
            if (attrs == null) return;
            var id = attrs.GetAttributeValue(AttributeSet.AndroidNs, "id");
            if (id != null) Id = Device.ResourceId("Id", id.Substring(id.IndexOf('/') + 1));
            var visibility = attrs.GetAttributeValue(AttributeSet.AndroidNs, "visibility");
            if (visibility != null) Visibility = (ViewStates)Enum.Parse(typeof(ViewStates), visibility, true);
        }

        public Context Context { get; private set; }
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public IViewParent Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public int BackgroundResource { get; private set; }
        public Android.Graphics.Color? BackgroundColor { get; private set; }

        public event EventHandler Click;

        public virtual bool PerformClick()
        {
            if (Click == null) return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        public void SetTag(int key, Java.Lang.Object tag) { mTags[key] = tag; }
        public Java.Lang.Object GetTag(int key) { Java.Lang.Object tag; return mTags.TryGetValue(key, out tag) ? tag : null; }
        public void SetBackgroundResource(int resid) { BackgroundResource = resid; }
        public void SetBackgroundColor(Android.Graphics.Color color) { BackgroundColor = color; }

        public virtual View FindViewById(int id) { return Id == id ? this : null; }
        public T FindViewById<T>(int id) where T : View { return (T)FindViewById(id); }
    }

    public class ViewGroup : View, IViewParent
    {
        readonly List<View> mChildren = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public IList<View> Children { get { return mChildren; } }

        public virtual void AddView(View child)
        {
            // Android throws IllegalStateException when the child already has a parent; this stub
            // has no such check, so it only repoints Parent and appends the child.
            child.Parent = this;
            mChildren.Add(child);
        }

        public override View FindViewById(int id)
        {
            return base.FindViewById(id) ?? mChildren.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        string TitleFormatted { get; }
        IMenuItem SetTitle(string title);
    }

    public interface IMenu
    {
        IMenuItem Add(int itemId, string title);
        IMenuItem FindItem(int id);
        IList<IMenuItem> Items { get; }
    }

    class Menu : IMenu
    {
        class Item : IMenuItem
        {
            public int ItemId { get; set; }
            public string TitleFormatted { get; set; }
            public IMenuItem SetTitle(string title) { TitleFormatted = title; return this; }
        }

        readonly List<IMenuItem> mItems = new List<IMenuItem>();
        public IList<IMenuItem> Items { get { return mItems; } }
        public IMenuItem Add(int itemId, string title) { var item = new Item { ItemId = itemId, TitleFormatted = title }; mItems.Add(item); return item; }
        public IMenuItem FindItem(int id) { return mItems.FirstOrDefault(i => i.ItemId == id); }
    }

    public class MenuInflater : Java.Lang.Object
    {
        public MenuInflater(Context context) { }

        public void Inflate(int menuRes, IMenu menu)
        {
            var file = Path.Combine(Device.AppDir, "Resources", "menu", Device.ResourceName("Menu", menuRes) + ".xml");
            // Only item elements directly under the root are read, and only their id and title.
            // Items inside group elements and submenus are skipped, though Android's inflater
            // reads them.
            foreach (var item in XDocument.Load(file).Root.Elements("item"))
            {
                var attrs = new AttributeSet(item);
                var id = attrs.GetAttributeValue(AttributeSet.AndroidNs, "id");
                menu.Add(Device.ResourceId("Id", id.Substring(id.IndexOf('/') + 1)), attrs.GetAttributeValue(AttributeSet.AndroidNs, "title"));
            }
        }
    }

    /// <summary>
    /// Builds a view tree from Resources/layout/NAME.xml: Android's widgets by their short names,
    /// the app's own views by their full class names.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context mContext;

        public LayoutInflater(Context context) { mContext = context; }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var file = Path.Combine(Device.AppDir, "Resources", "layout", Device.ResourceName("Layout", resource) + ".xml");
            var view = Create(XDocument.Load(file).Root);
            // Android's Inflate returns root when a root is given and attachToRoot is true; this
            // stub always returns the inflated view.
            if (root != null && attachToRoot) root.AddView(view);
            return view;
        }

        View Create(XElement element)
        {
            var name = element.Name.LocalName;
            var type = name.Contains('.')
                ? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name, false, true)).FirstOrDefault(t => t != null)
                : new[] { "Android.Widget.", "Android.Views." }.Select(ns => typeof(View).Assembly.GetType(ns + name)).FirstOrDefault(t => t != null);
            // Android throws InflateException for a class it cannot inflate; this stub throws
            // InvalidOperationException, here and when the view's constructor fails.
            if (type == null) throw new InvalidOperationException("Binary XML file: error inflating class " + name);
            View view;
            try
            {
                view = (View)Activator.CreateInstance(type, mContext, new AttributeSet(element));
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                throw new InvalidOperationException("Binary XML file: error inflating class " + name + ": " + e.InnerException.Message, e.InnerException);
            }
            var group = view as ViewGroup;
            foreach (var child in element.Elements())
                group.AddView(Create(child));
            return view;
        }
    }

    public class Display : Java.Lang.Object
    {
        public int Width { get { return Device.DisplayWidth; } }
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    class WindowManagerImpl : IWindowManager
    {
        public Display DefaultDisplay { get { return new Display(); } }
    }

    /// <summary>The window's standard title bar: a bar holding the title text.</summary>
    public class Window : Java.Lang.Object
    {
        internal Window()
        {
            TitleBar = new Android.Widget.LinearLayout(null);
            TitleView = new Android.Widget.TextView(null) { Id = Android.Resource.Id.Title };
            TitleBar.AddView(TitleView);
        }

        internal ViewGroup TitleBar { get; private set; }
        internal Android.Widget.TextView TitleView { get; private set; }

        /// <summary>
        /// Only the title bar is searched, unlike Android, whose Window.FindViewById searches the
        /// whole decor view, content included.
        /// </summary>
        public View FindViewById(int id) { return TitleBar.FindViewById(id); }
    }
}
