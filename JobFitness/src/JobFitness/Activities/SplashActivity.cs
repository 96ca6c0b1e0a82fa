using Android.App;
using Android.Content;
using Android.OS;

namespace JobFitness.Activities
{
    /// <summary>
    /// The app's launcher, also opened by the daily notification: it opens the body-part screen and,
    /// having no history, leaves the stack.
    /// </summary>
    [Activity(Label = "JobFitness", MainLauncher = true, NoHistory = true, Icon = "@drawable/icon")]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.StartActivity(new Intent(this, typeof(BodyPartActivity)));
        }
    }
}
