/*
 * The host's side: the contract through which it drives a plug-in, and the account it hands in.
 */
using System.Threading.Tasks;

namespace Obsalin;

/// <summary>The contract through which the host loads a plug-in and drives it.</summary>
public interface IPlugin2
{
    /// <summary>The plug-in's name.</summary>
    string Name();

    /// <summary>The plug-in's screen.</summary>
    FrmTemplate PluginForm();

    /// <summary>Stops the plug-in.</summary>
    void Stop();

    /// <summary>Zeroes the plug-in's counts.</summary>
    void ResetCount();

    /// <summary>Starts the plug-in's work.</summary>
    Task Start();
}

/// <summary>The account that the host loads the plug-in for.</summary>
public class Account
{
    public string Code { get; set; }
    public int Id { get; set; }
}
