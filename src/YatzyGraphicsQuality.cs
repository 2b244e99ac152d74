using UnityEngine;

#if UNITY_IOS || UNITY_ANDROID
	[RequireComponent(typeof(Camera))]
#endif
public class YatzyGraphicsQuality : MonoBehaviour
{
	
	public UnityEngine.UI.Dropdown dropdown;
	
    const string DB_Key = "YatzyGraphicsQualityLevel";

    public YatzyGraphicsQualityLevel level = YatzyGraphicsQualityLevel.Fantastic;


    void Load()
    {
        level = (YatzyGraphicsQualityLevel) PlayerPrefs.GetInt(DB_Key, (int) level);
        SetLevel(level);
    }

    void Save()
    {
        PlayerPrefs.SetInt(DB_Key, (int) level);
        PlayerPrefs.Save();
    }

	void Start ()
	{
		Load();
		if (dropdown)
		{
			int ddvalue = level == YatzyGraphicsQualityLevel.Fantastic ? 2 : level == YatzyGraphicsQualityLevel.Good ? 1 : 0;
			dropdown.value = ddvalue;
		}
	}
	
	public void SetLevel(YatzyGraphicsQualityLevel level)
	{
        this.level = level;
        Debug.Log("Set quality level " + (int) level);
        QualitySettings.SetQualityLevel((int) level, true);
        Save();
	}
	
	//Use these functions for setting the quality level, passing the approporate selection from the quality panel
	public void SetLevel()
	{
		var ddvalue = dropdown.value;
		
		if (ddvalue == 0)
		{
			SetLevel(YatzyGraphicsQualityLevel.Fastest);
		}
		else if (ddvalue == 1)
		{
			SetLevel(YatzyGraphicsQualityLevel.Good);
		}
		else if (ddvalue == 2)
		{
			SetLevel(YatzyGraphicsQualityLevel.Fantastic);
		}
		else
		{
			Debug.LogError("Invalid value " + ddvalue);
		}
	}
}
