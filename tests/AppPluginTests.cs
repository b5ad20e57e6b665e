/*
 * Tests of the plug-in through AppPlugin, as the host calls it, against the OLX stand-in, where
 * the search "rumah" finds ads 1, 2, 3 and 5 on two pages.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Obsalin;
using Obsalin.Stubs;
using Xunit;

/// <summary>
/// Each test drives AppPlugin the way the host does, against one local OlxServer. Run points
/// OLX_URL at the server, zeroes every wait setting, applies the test's change, starts the plug-in
/// and then polls until the background run has ended. The tests then check the leads, the counts
/// and the logs that the session holds.
/// </summary>
public class AppPluginTests
{
    /// <summary>
    /// The field is static, so every test in the class shares one server and one port.
    /// </summary>
    static readonly OlxServer Olx = new OlxServer();

    /// <summary>Searches "rumah" with no waits and hands back the session.</summary>
    static AppSession Run(Action<AppSession> set, AppPlugin plugin = null, bool stop = false)
    {
        // This is set on every call because the failed-request test changes it inside set, so the
        // next test would otherwise keep the broken address.
        Environment.SetEnvironmentVariable("OLX_URL", Olx.Url);
        plugin ??= new AppPlugin(new Account(), null);
        var session = plugin.FrmPlugin.Session;
        session.SearchKeyword = "rumah";
        // With min and max both 0, random.Next(0, 1) gives 0, so Wait sleeps 0 seconds.
        foreach (var interval in typeof(AppSettings).GetProperties().Where(setting => setting.Name.StartsWith("Interval")))
            interval.SetValue(session.Cfg, 0);
        set(session);
        plugin.Start().Wait();
        if (stop)
            plugin.Stop();
        // Run's finally block clears IsProcessing, so this loop returns only after the run has
        // ended.
        while (session.IsProcessing)
            Thread.Sleep(10);
        return session;
    }

    static string Ids(AppSession session) => string.Join(",", session.Results.Select(lead => lead.Id));

    [Fact]
    public void StartCollectsLeadsAndASecondRunUpdatesThem()
    {
        var plugin = new AppPlugin(new Account(), null);
        var session = Run(first => { }, plugin);
        Assert.Equal("1,2,3,5", Ids(session));
        Assert.Equal("Budi 08123", session.Results[0].Name + " " + session.Results[0].Phone);
        Run(second => { }, plugin);
        Assert.Equal("1,2,3,5", Ids(session));
        // On the second run every id is already in ListIds, so all four ads are updated. Each run
        // logs one line per ad, giving 4 + 4 = 8.
        Assert.Equal((4, 4, 8), (session.JmlInsert, session.JmlUpdate, session.Logs.Count));
    }

    [Fact]
    public void IgnoreRulesTargetLimitAndPhoneFormat()
    {
        var session = Run(onlyPhones => onlyPhones.Cfg.IsSaveOnlyHasPhone = true);
        // Ad 3 has no phone, so it is the one ignored.
        Assert.Equal(("1,2,5", 1), (Ids(session), session.JmlIgnored));
        Assert.Equal("1,5", Ids(Run(initials => initials.Cfg.FilterPhoneInitial = "08,09")));
        Assert.Equal("1,3,5", Ids(Run(urls => urls.Cfg.FilterUrls = "/item/,/ad/")));
        Assert.Equal("1,2", Ids(Run(limit => limit.TargetLimit = 2)));
        // Ad 1's phone 08123 starts with 0, so "+62" replaces the zero and gives +628123.
        Assert.Equal("+628123", Run(format => format.Cfg.PhoneFormat = "+62").Results[0].Phone);
    }

    [Fact]
    public void ResetCountZeroesTheCounts()
    {
        var plugin = new AppPlugin(new Account(), null);
        var session = Run(onlyPhones => onlyPhones.Cfg.IsSaveOnlyHasPhone = true, plugin);
        plugin.ResetCount();
        Assert.Equal((0, 0, 0), (session.JmlInsert, session.JmlUpdate, session.JmlIgnored));
    }

    [Fact]
    public void StopEndsARun()
    {
        Assert.Empty(Run(slow => slow.Cfg.IntervalListMin = slow.Cfg.IntervalListMax = 1, stop: true).Results);
    }

    [Fact]
    public void AFailedRequestIsLoggedAndEndsTheRun()
    {
        var session = Run(missing => Environment.SetEnvironmentVariable("OLX_URL", Olx.Url + "/missing"));
        // The search gets a 404, so WebClient throws and the catch block logs one message.
        Assert.Equal((0, 1), (session.Results.Count, session.Logs.Count));
    }

    [Fact]
    public void PluginFormHoldsTheWorkingFormAndTheSettings()
    {
        var menu = new Form();
        var plugin = new AppPlugin(new Account { Code = "olx", Id = 1 }, menu);
        var form = plugin.PluginForm();
        Assert.Equal(("olx§1", menu), (form.Text, form.Owner));
        Assert.Contains(plugin.FrmPlugin, form.Controls.Cast<Control>());
        Assert.Same(plugin.FrmPlugin.Session.Cfg, form.Controls.OfType<PropertyGrid>().Single().SelectedObject);
    }
}
