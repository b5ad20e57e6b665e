/*
 * Builds one account's working form and its template, then forwards the host's start, stop and
 * reset calls to that form.
 */
using System.Threading.Tasks;

namespace Obsalin;

public class AppPlugin : IPlugin2
{
    public readonly Account Account;
    public readonly FrmRentIe FrmPlugin;
    public readonly FrmTemplate FrmTemplate;

    public AppPlugin(Account account, dynamic frmMenu)
    {
        Account = account;
        FrmPlugin = new FrmRentIe(account, frmMenu);
        // The template receives the working form, so that form must be created first.
        FrmTemplate = new FrmTemplate(account, frmMenu, FrmPlugin);
    }

    public string Name()
    {
        return Account.Code + "§" + Account.Id;
    }

    public FrmTemplate PluginForm()
    {
        return FrmTemplate;
    }

    public void Stop()
    {
        FrmPlugin.Close();
    }

    public void ResetCount()
    {
        FrmPlugin.ResetCount();
    }

    /// <summary>
    /// Nothing is awaited, so the task is already complete on return.
    /// </summary>
    public async Task Start()
    {
        FrmPlugin.Start();
    }
}
