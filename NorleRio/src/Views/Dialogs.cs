/*
 * Builds Android alert dialogs with up to three buttons; every overload forwards to the
 * nine-argument version, which adds only buttons whose text is non-empty and returns the built
 * dialog without showing it.
 */
using System;


using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics;

using Android.Graphics.Drawables;
using Android.Hardware;
using Android.Util;

namespace NorleRio.Views
{
	public class Dialogs
	{
		public static AlertDialog ShowAlertDialog (Context context, 
			string title, string message, string buttonText)
		{
			// The single button goes in the neutral slot and has no click handler.
			return ShowAlertDialog (context, title, message, null, buttonText, null, null, null, null);
		}

		public static AlertDialog ShowAlertDialog (Context context, 
			string title, string message, string buttonText, EventHandler<DialogClickEventArgs> handler)
		{
			// This also uses the neutral slot, so handler becomes the neutral button's handler.
			return ShowAlertDialog (context, title, message, null, buttonText, null, null, handler, null);
		}

		public static AlertDialog ShowAlertDialog (Context context, 
			string title, string message, string positiveBtnText, string neutralBtnText, 
			EventHandler<DialogClickEventArgs> positiveHandler, EventHandler<DialogClickEventArgs> neutralHandler)
		{
			return ShowAlertDialog (context, title, message, positiveBtnText, neutralBtnText, null, positiveHandler, neutralHandler, null);
		}

		public static AlertDialog ShowAlertDialog (Context context, string title, 
			string message, string positiveBtnText, 
			string neutralBtnText, string negativeBtnText, EventHandler<DialogClickEventArgs> positiveHandler, 
			EventHandler<DialogClickEventArgs> neutralHandler, EventHandler<DialogClickEventArgs> negativeHandler)
		{
			var alert = new AlertDialog.Builder (context);
			alert.SetTitle (title); alert.SetMessage (message);
			// Back presses and outside taps won't dismiss the dialog, so if every button text is
			// null or empty the user has no way to close it.
			alert.SetCancelable (false);
			if (!string.IsNullOrEmpty (positiveBtnText)) {
				alert.SetPositiveButton (positiveBtnText, positiveHandler);
			}
			if (!string.IsNullOrEmpty (neutralBtnText)) {
				alert.SetNeutralButton (neutralBtnText, neutralHandler);
			}
			if (!string.IsNullOrEmpty (negativeBtnText)) {
				alert.SetNegativeButton (negativeBtnText, negativeHandler);
			}

			// Create does not display the dialog; the caller must call Show.
			return alert.Create ();
		}
	}
}
