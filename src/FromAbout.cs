/*
 * About dialog: on load it shows the product name and the version of the executing assembly; OK
 * closes it.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Scales
{
    public partial class FromAbout : Form
    {
        public FromAbout()
        {
            InitializeComponent();
        }

        private void FromAbout_Load(object sender, EventArgs e)
        {
            labelProduct.Text = Application.ProductName;
            // Version.ToString gives all four parts, for example 1.2.0.0.
            labelVersion.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
