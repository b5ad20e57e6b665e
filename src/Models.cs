/*
 * The session's data: ads, their users, leads and log entries. Classes read from the site's JSON
 * keep its field names.
 */
namespace Obsalin;

/// <summary>An ad of a search page, to be processed.</summary>
public class LeadTarget
{
    public string id { get; set; }
    public string title { get; set; }
    public string url { get; set; }
    public string user_id { get; set; }
}

/// <summary>An ad's user, as the site answers it.</summary>
public class OlxUserData
{
    public string name { get; set; }
    public string phone { get; set; }
}

/// <summary>A lead kept from an ad.</summary>
public class Lead
{
    public string Id { get; set; }
    public string Title { get; set; }
    public string Url { get; set; }
    public string Name { get; set; }
    public string Phone { get; set; }
}

/// <summary>What became of one ad, or why a run ended.</summary>
public class Log
{
    public string Message { get; set; }
}
