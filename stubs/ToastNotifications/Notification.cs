// Stand-in for the ToastNotifications library, which NuGet does not serve: the members that
// MainForm calls. A small borderless window at the bottom right of the screen, in the given
// colour, that shows without taking the focus and closes itself after the given seconds.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ToastNotifications
{
    public class Notification : Form
    {
        private readonly Timer closeTimer = new Timer();

        public Notification(string title, string body, int seconds, FormAnimator.AnimationMethod method,
            FormAnimator.AnimationDirection direction, Color color)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            BackColor = color;
            ForeColor = Color.White;
            Size = new Size(320, 90);
            Text = title;
            Controls.Add(new Label { Text = body, Dock = DockStyle.Fill, Padding = new Padding(8, 4, 8, 4) });
            Controls.Add(new Label { Text = title, Dock = DockStyle.Top, Height = 26, Padding = new Padding(8, 6, 8, 0),
                Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) });
            closeTimer.Interval = seconds * 1000;
            closeTimer.Tick += (sender, e) => Close();
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        protected override void OnLoad(EventArgs e)
        {
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            Location = new Point(area.Right - Width - 10, area.Bottom - Height - 10);
            closeTimer.Start();
            base.OnLoad(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                closeTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
