/*
 * Constructing this form stores the two strings it receives and asks a yes/no question in a
 * message box; No exits the application, while Yes disposes any open form found under the name
 * "frmAccessBlocked" and exits when exactly one form remains open.
 */
using System; using System.Windows.Forms; using System.Drawing; using System.Threading.Tasks;using System.Runtime.InteropServices;
namespace ObmeTor
{
    public class frmAccessBlocked : Form
    {
        private string Hashflag;
        private string keyflag;

        public frmAccessBlocked(string Hashflag, string keyflag)
        {
            this.Hashflag = Hashflag;
            this.keyflag = keyflag;

            string MachineName_INVALID = "";
            DialogResult wantToOpen = MessageBox.Show("You are Working an other machine " + MachineName_INVALID + ".\n Your Menu permission is blocked\n you can access Menu in another machine also!!!  \n\n Do you want to open Menu on this machine", "Invalid Operation !!", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            if (wantToOpen == DialogResult.No)
            {
                // Exit does not return from the constructor, so the separate Yes test below is
                // what skips the disposal step.
                Application.Exit();
            }

            if (wantToOpen == DialogResult.Yes)
            {

                Form getForm;
                getForm = Application.OpenForms["frmAccessBlocked"];
                if (getForm != null)
                {
                    getForm.Dispose();
                }
                // The count is taken after the disposal above.
                if (Application.OpenForms.Count == 1)
                {
                    Application.Exit();
                }
            }

        }

    }
}
