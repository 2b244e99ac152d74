/*
 * Shows the entries of one MLog category as a grid of text cells. Refresh copies new category
 * names into the dropdown and rebuilds the grid for the selected one, and OnCategoriesChanged
 * rebuilds it when the selection changes. Each entry fills one row of id, frame, time and its
 * values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MLogViewer : MonoBehaviour
{
    public GameObject textPrefab;
    public Dropdown dropdown;
    public GridLayoutGroup gridLayoutGroup;

    /// <summary>
    /// While set, OnCategoriesChanged does nothing, so option changes made by Refresh do not cause
    /// a second rebuild.
    /// </summary>
    private bool disableDropdownRefresh = false;

    public void Refresh()
    {
        disableDropdownRefresh = true;
        // Categories are only ever appended, so starting at the current option count adds just the
        // names not yet shown.
        for (int i = dropdown.options.Count; i < MLog.log.categories.Count; i++)
        {
            dropdown.options.Add(new Dropdown.OptionData(MLog.log.categories[i]));
        }
        disableDropdownRefresh = false;

        RefreshCurrentList();
    }

    void AddText(string txt)
    {
        GameObject go = Instantiate(textPrefab, gridLayoutGroup.transform);
        go.GetComponent<Text>().text = txt;
    }

    void RefreshCurrentList()
    {
        // Destroy is deferred to the end of the frame, so old cells still count as children until
        // then.
        for (int i = gridLayoutGroup.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(gridLayoutGroup.transform.GetChild(i).gameObject);
        }

        //Drop down has 0 elements or nothing is selected
        if (dropdown.value < 0 || dropdown.value >= dropdown.options.Count)
            return;
        
        // Working around a strange bug where the layout doesn't update until you rebuild it, but only
        // when you adda  child to the gridLayoutGroup.
        LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)gridLayoutGroup.transform);
        
        List<MLogEntry> list = MLog.log.GetLogEntries(dropdown.options[dropdown.value].text);
        if (list.Count > 0)
            gridLayoutGroup.constraintCount = list[0].values.Length + 3;
        foreach (MLogEntry entry in list)
        {
            AddText(entry.id.ToString());
            AddText(entry.frame.ToString());
            AddText(entry.time.ToString());
            
            foreach (string value in entry.values)
            {
                AddText(value);
            }
        }
        
        LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)gridLayoutGroup.transform);
    }

    public void OnCategoriesChanged()
    {
        if (disableDropdownRefresh)
            return;

        RefreshCurrentList();
    }

    public void AddTest()
    {
        MLog.Log("Test1", 123, "Hello");
        MLog.Log("Test1", 456, "World");

        MLog.Log("Test2", 123, "Hello2");
        MLog.Log("Test2", 456, "World2");
        MLog.Log("Test2", 789, "World2");
    }
    
    public void ToggleShow()
    {
        gameObject.SetActive(!gameObject.activeInHierarchy);
        
    }
}
