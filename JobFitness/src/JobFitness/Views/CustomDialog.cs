/*
 * Builds non-cancelable dialogs in the CustomDialogTheme style through three static factories,
 * since the constructor is private. Two factories inflate custom_dialog with one or two buttons,
 * and the third inflates custom_progress_dialog with a spinner. Each factory sets the layout
 * first, then looks up its views, fills in the texts, and hides the title or message when that
 * string is null or empty. Callers reach the buttons and the spinner through the read-only
 * properties to attach handlers and to dismiss the dialog.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Util;

using JobFitness;

namespace JobFitness.Views
{
    public class CustomDialog : Dialog
    {
        /// <summary>
        /// These are filled by the factories after SetContentView. Which ones get set depends on
        /// the factory used; the rest stay null.
        /// </summary>
        private CustomRegularTextView mTxtTitle;
        private CustomRegularTextView mTxtMessage;
        private CustomButton mBtnPositive;
        private CustomButton mBtnNeutral;
        private CustomButton mBtnNegative;
        private ProgressBar mProgressSpinner;

        #region Properties
        /// <summary>
        /// Null on a dialog from GetDialogWithProgressSpinner, because only the button factories
        /// look this button up.
        /// </summary>
        public CustomButton PositiveButton
        {
            get { return mBtnPositive; }
            private set { }
        }

        public CustomButton NeutralButton
        {
            get { return mBtnNeutral; }
            private set { }
        }

        public CustomButton NegativeButton
        {
            get { return mBtnNegative; }
            private set { }
        }

        /// <summary>
        /// Set only by GetDialogWithProgressSpinner, so it is null on the button dialogs.
        /// </summary>
        public ProgressBar ProgressSpinner
        {
            get { return mProgressSpinner; }
            private set { }
        }
        #endregion

        #region Construction
        /// <summary>
        /// Private so that instances come only from the factories, which set the layout and the
        /// fields that the properties rely on.
        /// </summary>
        private CustomDialog(Context context) : base(context, Resource.Style.CustomDialogTheme)
        {
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// The neutral button is set to Gone so its space collapses and only the positive button
        /// shows. SetCancelable(false) means back presses and outside taps don't close the dialog,
        /// so the caller must dismiss it.
        /// </summary>
        public static CustomDialog GetDialogWithOneButton(Context context, string title, string message, string positiveButton)
        {
            CustomDialog dialog = new CustomDialog(context);
            dialog.SetCancelable(false);
            // This must come before FindViewById, which searches the inflated content and finds
            // nothing before it exists.
            dialog.SetContentView(Resource.Layout.custom_dialog);

            // The cast expects the layout to declare this view as CustomRegularTextView; any other
            // view class there makes the cast fail.
            dialog.mTxtTitle = (CustomRegularTextView)dialog.FindViewById(Resource.Id.txt_custom_dialog_title);
            dialog.mTxtTitle.Text = title;
            // Gone rather than Invisible, so a null or empty title gives up its space. For
            // example, a title of "" leaves only the message and the buttons.
            if (string.IsNullOrEmpty(title))
                dialog.mTxtTitle.Visibility = ViewStates.Gone;
            else
                dialog.mTxtTitle.Visibility = ViewStates.Visible;

            dialog.mTxtMessage = (CustomRegularTextView)dialog.FindViewById(Resource.Id.txt_custom_dialog_message);
            dialog.mTxtMessage.Text = message;
            if (string.IsNullOrEmpty(message))
                dialog.mTxtMessage.Visibility = ViewStates.Gone;
            else
                dialog.mTxtMessage.Visibility = ViewStates.Visible;

            dialog.mBtnNeutral = (CustomButton)dialog.FindViewById(Resource.Id.btn_custom_dialog_neutral);
            dialog.mBtnNeutral.Visibility = ViewStates.Gone;

            dialog.mBtnPositive = (CustomButton)dialog.FindViewById(Resource.Id.btn_custom_dialog_positive);
            dialog.mBtnPositive.Text = positiveButton;

            return dialog;
        }

        /// <summary>
        /// Unlike the one-button factory, this one leaves the neutral button's visibility as the
        /// freshly inflated layout sets it, so both buttons can show.
        /// </summary>
        public static CustomDialog GetDialogWithTwoButtons(Context context, string title, string message, string neutralButton, string positiveButton)
        {
            CustomDialog dialog = new CustomDialog(context);
            dialog.SetCancelable(false);
            dialog.SetContentView(Resource.Layout.custom_dialog);

            dialog.mTxtTitle = (CustomRegularTextView)dialog.FindViewById(Resource.Id.txt_custom_dialog_title);
            dialog.mTxtTitle.Text = title;
            if (string.IsNullOrEmpty(title))
                dialog.mTxtTitle.Visibility = ViewStates.Gone;
            else
                dialog.mTxtTitle.Visibility = ViewStates.Visible;

            dialog.mTxtMessage = (CustomRegularTextView)dialog.FindViewById(Resource.Id.txt_custom_dialog_message);
            dialog.mTxtMessage.Text = message;
            if (string.IsNullOrEmpty(message))
                dialog.mTxtMessage.Visibility = ViewStates.Gone;
            else
                dialog.mTxtMessage.Visibility = ViewStates.Visible;

            dialog.mBtnPositive = (CustomButton)dialog.FindViewById(Resource.Id.btn_custom_dialog_positive);
            dialog.mBtnPositive.Text = positiveButton;

            dialog.mBtnNeutral = (CustomButton)dialog.FindViewById(Resource.Id.btn_custom_dialog_neutral);
            dialog.mBtnNeutral.Text = neutralButton;

            return dialog;
        }

        /// <summary>
        /// Uses the progress layout and its own view ids. With no buttons and cancelling disabled,
        /// the dialog stays until code dismisses it.
        /// </summary>
        public static CustomDialog GetDialogWithProgressSpinner(Context context, string title, string message)
        {
            CustomDialog dialog = new CustomDialog(context);
            dialog.SetCancelable(false);
            dialog.SetContentView(Resource.Layout.custom_progress_dialog);

            dialog.mTxtTitle = (CustomRegularTextView)dialog.FindViewById(Resource.Id.txt_custom_progress_dialog_title);
            dialog.mTxtTitle.Text = title;
            if (string.IsNullOrEmpty(title))
                dialog.mTxtTitle.Visibility = ViewStates.Gone;
            else
                dialog.mTxtTitle.Visibility = ViewStates.Visible;

            dialog.mTxtMessage = (CustomRegularTextView)dialog.FindViewById(Resource.Id.txt_custom_progress_dialog_message);
            dialog.mTxtMessage.Text = message;
            if (string.IsNullOrEmpty(message))
                dialog.mTxtMessage.Visibility = ViewStates.Gone;
            else
                dialog.mTxtMessage.Visibility = ViewStates.Visible;

            // Only the spinner is captured here, so PositiveButton and NeutralButton remain null
            // on this dialog.
            dialog.mProgressSpinner = (ProgressBar)dialog.FindViewById(Resource.Id.spinner_custom_progress_dialog);

            return dialog;
        }
        #endregion
    }
}
