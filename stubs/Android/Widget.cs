// Stand-in for Android (Mono.Android): the widgets that the app's layouts name, list adapters and
// toasts.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        public TextView(Context context) : this(context, null) { }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (attrs != null) Text = attrs.GetAttributeValue(AttributeSet.AndroidNs, "text");
        }

        public virtual string Text { get; set; }
        public Color? TextColor { get; private set; }
        public Typeface Typeface { get; private set; }
        public TypefaceStyle TypefaceStyle { get; private set; }

        public void SetTextColor(Color color) { TextColor = color; }
        public void SetTypeface(Typeface tf, TypefaceStyle style) { Typeface = tf; TypefaceStyle = style; }
    }

    public class Button : TextView
    {
        public Button(Context context) : this(context, null) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    /// <summary>A click toggles Checked, then the click handlers run.</summary>
    public class CompoundButton : Button
    {
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public bool Checked { get; set; }

        public override bool PerformClick()
        {
            Checked = !Checked;
            return base.PerformClick();
        }
    }

    public class ToggleButton : CompoundButton
    {
        public ToggleButton(Context context) : this(context, null) { }
        public ToggleButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : this(context, null) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int ImageResource { get; private set; }
        public void SetImageResource(int resId) { ImageResource = resId; }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : this(context, null) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : this(context, null) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : this(context, null) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        internal event Action Changed;

        public abstract int Count { get; }
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public void NotifyDataSetChanged()
        {
            // The list rebuilds its rows at once, inside this call. Android only requests a new
            // layout, and rows are rebuilt on a later layout pass.
            if (Changed != null) Changed();
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public class AdapterView : ViewGroup
    {
        public AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; private set; }
            public View View { get; private set; }
            public int Position { get; private set; }
            public long Id { get; private set; }
        }
    }

    /// <summary>
    /// Asks its adapter for each row's view, handing back the view it was given before for that row,
    /// and raises ItemClick for a tapped row.
    /// </summary>
    public class ListView : AdapterView
    {
        BaseAdapter mAdapter;
        readonly List<View> mRows = new List<View>();

        public ListView(Context context) : this(context, null) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public IList<View> Rows { get { return mRows; } }

        public BaseAdapter Adapter
        {
            get { return mAdapter; }
            set
            {
                if (mAdapter != null) mAdapter.Changed -= Layout;
                mAdapter = value;
                mRows.Clear();
                if (mAdapter != null) mAdapter.Changed += Layout;
                Layout();
            }
        }

        void Layout()
        {
            int count = mAdapter == null ? 0 : mAdapter.Count;
            for (int i = 0; i < count; i++)
            {
                // Every row is built, and the convertView passed is the view this list got for
                // that same position last time. Android builds only the visible rows and recycles
                // any scrapped row of the same view type.
                var row = mAdapter.GetView(i, i < mRows.Count ? mRows[i] : null, this);
                row.Parent = this;
                if (i < mRows.Count) mRows[i] = row; else mRows.Add(row);
            }
            if (mRows.Count > count) mRows.RemoveRange(count, mRows.Count - count);
        }

        public bool PerformItemClick(int position)
        {
            if (ItemClick == null) return false;
            ItemClick(this, new ItemClickEventArgs(this, mRows[position], position, mAdapter.GetItemId(position)));
            return true;
        }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        string mText;

        /// <summary>
        /// Context and duration are ignored, and Show prints the text instead of displaying it.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast { mText = text }; }

        public void Show()
        {
            Device.Print("toast: " + mText);
        }
    }
}
