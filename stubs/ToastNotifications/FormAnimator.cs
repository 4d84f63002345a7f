// Stand-in for the ToastNotifications library, which NuGet does not serve: the enum members that
// MainForm names. Notification shows the window without animating it.
namespace ToastNotifications
{
    public class FormAnimator
    {
        public enum AnimationMethod
        {
            Fade
        }

        public enum AnimationDirection
        {
            Up
        }
    }
}
