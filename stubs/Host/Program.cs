/*
 * Stand-in for the host program, which is not rebuilt: it starts the OLX stand-in, points OLX_URL
 * at it, and shows a main window whose buttons call the plug-in, and the plug-in's screen.
 */
using System;
using System.Windows.Forms;
using Obsalin;
using Obsalin.Stubs;

static class Program
{
    [STAThread]
    static void Main()
    {
        var olx = new OlxServer();
        Environment.SetEnvironmentVariable("OLX_URL", olx.Url);
        var menu = new Form { Text = "Host" };
        IPlugin2 plugin = new AppPlugin(new Account { Code = "olx", Id = 1 }, menu);
        foreach (var (text, action) in new (string, Action)[] { ("Reset count", plugin.ResetCount), ("Stop", plugin.Stop), ("Start", () => plugin.Start()) })
        {
            var button = new Button { Text = text, Dock = DockStyle.Top };
            button.Click += (sender, e) => action();
            menu.Controls.Add(button);
        }
        menu.Shown += (sender, e) => plugin.PluginForm().Show();
        Application.Run(menu);
    }
}
