/*
 * The plug-in's screen: the working form inside it, beside a grid of the session's settings.
 */
using System.Windows.Forms;

namespace Obsalin;

/// <summary>The plug-in's screen.</summary>
public class FrmTemplate : Form
{
    /// <summary>Creates the screen, owned by the host's main window.</summary>
    public FrmTemplate(Account account, dynamic frmMenu, FrmRentIe frmPlugin)
    {
        Text = account.Code + "§" + account.Id;
        Owner = frmMenu;
        Width = 1100;
        Height = 600;
        frmPlugin.TopLevel = false;
        frmPlugin.FormBorderStyle = FormBorderStyle.None;
        frmPlugin.Dock = DockStyle.Fill;
        Controls.Add(frmPlugin);
        Controls.Add(new PropertyGrid { Dock = DockStyle.Left, Width = 300, SelectedObject = frmPlugin.Session.Cfg });
        frmPlugin.Show();
    }
}
