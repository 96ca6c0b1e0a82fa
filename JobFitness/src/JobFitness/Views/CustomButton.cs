/*
 * Button that applies the NotoSans-Regular asset font with normal style on construction. The
 * one-argument constructor passes null attributes, so buttons made in code get the font too.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using Android.OS;

namespace JobFitness.Views
{
    public class CustomButton : Button
    {
        #region Constructors
        public CustomButton(Context context) : this(context, null)
        {
        }

        public CustomButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Typeface typeFace = Typeface.CreateFromAsset(context.Assets, "NotoSans-Regular.ttf");
            this.SetTypeface(typeFace, TypefaceStyle.Normal);
        }
        #endregion
    }
}
