/*
 * Text view that loads the NotoSans-Italic asset font and applies it with italic style. The
 * one-argument constructor passes null attributes, so views made in code also get the font.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using Android.OS;

namespace JobFitness.Views
{
    public class CustomItalicTextView : TextView
    {
        #region Constructors
        public CustomItalicTextView(Context context) : this(context, null)
        {
        }

        public CustomItalicTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Typeface typeFace = Typeface.CreateFromAsset(context.Assets, "NotoSans-Italic.ttf");
            SetTypeface(typeFace, TypefaceStyle.Italic);
        }
        #endregion
    }
}
