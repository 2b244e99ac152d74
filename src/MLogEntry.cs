/*
 * Captures one log line: the category and values turned to strings when it is created, plus the
 * frame count and game time at that moment.
 */
using UnityEngine;

public class MLogEntry
{
    public int id;
    public string category;
    public int frame;
    public float time;
    public string[] values;

    public MLogEntry(object category, object[] values, int id)
    {
        this.id = id;
        this.frame = Time.frameCount;
        this.time = Time.time;
        this.category = category.ToString();
        this.values = new string[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            this.values[i] = values[i].ToString();
        }
    }

    public override string ToString()
    {
        string vals = string.Empty;
        foreach (string value in values)
        {
            if (vals != string.Empty)
                vals += '\t';

            vals += value;
        }
        // Produces id, category, frame, time in round-trip R format, then each value, all
        // separated by tabs.
        return string.Empty + id + '\t' + category + '\t' + frame + '\t' + time.ToString("R") + '\t' + vals;

    }
}
