/*
 * Toggle button that loads the NotoSans-Regular asset font and applies it with normal style. The
 * one-argument constructor passes null attributes, so buttons made in code also get the font.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using Android.OS;

namespace JobFitness.Views
{
    public class CustomToggleButton : ToggleButton
    {
        #region Constructors
        public CustomToggleButton(Context context) : this(context, null)
        {
        }

        public CustomToggleButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Typeface typeFace = Typeface.CreateFromAsset(context.Assets, "NotoSans-Regular.ttf");
            this.SetTypeface(typeFace, TypefaceStyle.Normal);
        }
        #endregion
    }
}
