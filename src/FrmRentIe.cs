/*
 * The working form of one account: it holds the account's session, shows it, and runs the OLX
 * search through it in the background, keeping the ads that pass the settings' filters as leads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Obsalin;

/// <summary>The working form that runs one OLX search session.</summary>
public class FrmRentIe : Form
{
    /// <summary>The account's session; its settings are in Cfg.</summary>
    public AppSession Session;

    readonly PropertyGrid sessionGrid = new PropertyGrid { Dock = DockStyle.Left, Width = 300 };
    readonly DataGridView resultGrid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true };
    readonly ListBox logList = new ListBox { Dock = DockStyle.Bottom, Height = 150, DisplayMember = "Message" };
    readonly Random random = new Random();

    /// <summary>Creates the form and the session of <paramref name="account"/>.</summary>
    public FrmRentIe(Account account, dynamic frmMenu)
    {
        Session = new AppSession(account.Code, account.Id.ToString(), new AppSettings());
        sessionGrid.SelectedObject = Session;
        Controls.AddRange(new Control[] { resultGrid, sessionGrid, logList });
        ShowData();
    }

    /// <summary>Starts a run in the background; Session.IsProcessing is true until it ends.</summary>
    public void Start()
    {
        Session.IsProcessing = true;
        Task.Run(Run);
    }

    /// <summary>Zeroes the inserted, updated and ignored counts.</summary>
    public void ResetCount()
    {
        Session.JmlInsert = Session.JmlUpdate = Session.JmlIgnored = 0;
        ShowData();
    }

    /// <summary>Runs until the target is met, the pages run out, a request fails or the form is closed.</summary>
    void Run()
    {
        var site = Environment.GetEnvironmentVariable("OLX_URL") ?? "https://www.olx.co.id";
        var cfg = Session.Cfg;
        var results = Session.Results.ToList();
        var logs = Session.Logs.ToList();
        int saved = 0;
        try
        {
            using var web = new WebClient { Encoding = Encoding.UTF8 };
            for (Session.Page = 1; !IsDisposed; Session.Page++)
            {
                var page = web.DownloadString(site + "/api/relevance/v4/search?query=" + Uri.EscapeDataString(Session.SearchKeyword)
                    + "&category=" + Uri.EscapeDataString(Session.Category) + "&page=" + Session.Page);
                Session.Targets = JObject.Parse(page)["data"].ToObject<List<LeadTarget>>();
                if (Session.Targets.Count == 0)
                    return;
                foreach (var target in Session.Targets)
                {
                    Wait(cfg.IntervalListMin, cfg.IntervalListMax);
                    if (IsDisposed)
                        return;
                    var user = JsonConvert.DeserializeObject<OlxUser>(web.DownloadString(site + "/api/users/" + target.user_id)).data;
                    Wait(cfg.IntervalDetailMin, cfg.IntervalDetailMax);
                    var result = Keep(target, user, results);
                    logs.Add(new Log { Message = target.id + " " + result });
                    Session.SetData(results.ToList(), logs.ToList());
                    ShowData();
                    if (result != "ignored" && ++saved >= Session.TargetLimit)
                        return;
                }
                Wait(cfg.IntervalNextPageMin, cfg.IntervalNextPageMax);
            }
        }
        catch (Exception e)
        {
            logs.Add(new Log { Message = e.Message });
        }
        finally
        {
            Session.SetData(results, logs);
            Session.IsProcessing = false;
            ShowData();
        }
    }

    /// <summary>Ignores the target, or inserts or updates its lead; says which.</summary>
    string Keep(LeadTarget target, OlxUserData user, List<Lead> results)
    {
        var cfg = Session.Cfg;
        var phone = user.phone ?? "";
        if (cfg.IsSaveOnlyHasPhone && phone == "" || !AnyOf(cfg.FilterPhoneInitial, phone.StartsWith) || !AnyOf(cfg.FilterUrls, target.url.Contains))
        {
            Session.JmlIgnored++;
            return "ignored";
        }
        if (!string.IsNullOrEmpty(cfg.PhoneFormat) && phone.StartsWith("0"))
            phone = cfg.PhoneFormat + phone.Substring(1);
        var lead = new Lead { Id = target.id, Title = target.title, Url = target.url, Name = user.name, Phone = phone };
        int i = Session.ListIds.IndexOf(target.id);
        if (i >= 0)
        {
            results[i] = lead;
            Session.JmlUpdate++;
            return "updated";
        }
        Session.ListIds.Add(target.id);
        results.Add(lead);
        Session.JmlInsert++;
        return "inserted";
    }

    /// <summary>True when the comma-separated list is empty or one of its items passes.</summary>
    static bool AnyOf(string list, Func<string, bool> test) => string.IsNullOrEmpty(list) || list.Split(',').Any(test);

    /// <summary>Waits a random whole number of seconds from min to max.</summary>
    void Wait(int min, int max) => Thread.Sleep(1000 * random.Next(min, max + 1));

    /// <summary>Shows the session on the form's own thread.</summary>
    void ShowData()
    {
        if (IsDisposed)
            return;
        if (InvokeRequired)
        {
            BeginInvoke(new Action(ShowData));
            return;
        }
        sessionGrid.Refresh();
        resultGrid.DataSource = Session.Results;
        logList.DataSource = Session.Logs;
    }
}
