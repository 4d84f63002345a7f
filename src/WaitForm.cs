using System.Windows.Forms;

namespace Scales
{
    /// <summary>
    /// Modal "please wait" window; the caller closes it when the work is done.
    /// </summary>
    public partial class WaitForm : Form
    {
        public WaitForm()
        {
            InitializeComponent();
        }
    }
}
