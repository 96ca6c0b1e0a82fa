/*
 * Text view that applies the NotoSans-Bold asset font with bold style on construction. The
 * one-argument constructor passes null attributes, so views made in code get the font too.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using Android.OS;

namespace JobFitness.Views
{
    public class CustomBoldTextView : TextView
    {
        #region Constructors
        public CustomBoldTextView(Context context) : this(context, null)
        {
        }

        public CustomBoldTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Typeface typeFace = Typeface.CreateFromAsset(context.Assets, "NotoSans-Bold.ttf");
            SetTypeface(typeFace, TypefaceStyle.Bold);
        }
        #endregion
    }
}
