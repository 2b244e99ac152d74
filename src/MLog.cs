/*
 * Keeps one scene-persistent, in-memory log reachable through the static log field; Log appends
 * entries per category and trims each category to its newest MAX_ENTRIES, while GetLogEntries
 * returns one category in insertion order.
 */
using System.Collections.Generic;
using UnityEngine;

public class MLog : MonoBehaviour
{
    public string exportPath = "mlog.txt";

    public List<MLogEntry> logEntries;
    public List<string> categories;
    public int logCount = 0;

    private const int MAX_ENTRIES = 10;
    public static MLog log;

    public void Awake()
    {
        logEntries = new List<MLogEntry>();
        categories = new List<string>();
        log = this;
        DontDestroyOnLoad(gameObject);
    }

    public static void Log(object category, params object[] values)
    {
        // Calls made before any MLog has run Awake are dropped.
        if (log == null)
            return;
        // Ids count every entry ever logged; each category keeps only its last MAX_ENTRIES entries.
        MLogEntry entry = new MLogEntry(category, values, log.logCount++);
        if (!log.categories.Contains(entry.category))
            log.categories.Add(entry.category);
        log.logEntries.Add(entry);
        List<MLogEntry> same = log.GetLogEntries(entry.category);
        // Entries stay in insertion order, so same[0] is the oldest of this category; logging an
        // 11th Test1 entry removes the first one.
        if (same.Count > MAX_ENTRIES)
            log.logEntries.Remove(same[0]);
    }

    public List<MLogEntry> GetLogEntries(string category)
    {
        List<MLogEntry> list = new List<MLogEntry>();
        foreach (MLogEntry entry in logEntries)
        {
            if (entry.category == category)
                list.Add(entry);
        }
        return list;
    }
}
