/*
 * Fills a Dropdown with every known language each time the object is enabled, selects the current
 * one, and sets the language when the user picks another entry.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace I2.Loc
{
	[UnityEngine.AddComponentMenu("I2/Localization/SetLanguage Dropdown")]
	public class SetLanguageDropdown : MonoBehaviour
	{
		void OnEnable ()
		{
            Dropdown dropdown = GetComponent<Dropdown>();
            if (dropdown == null) return;

            string currLanguage = LocalizationManager.CurrentLanguage;

			if (LocalizationManager.Sources.Count==0)
				LocalizationManager.UpdateSources ();

			List<string> languages = LocalizationManager.GetAllLanguages ();

            dropdown.ClearOptions();
            dropdown.AddOptions(languages);
            // IndexOf gives -1 when the current language is not in the list; OnValueChanged treats
            // any negative index as 0.
            dropdown.value = languages.IndexOf(currLanguage);

            // Removing before adding keeps a single listener even when the object is enabled
            // repeatedly.
            dropdown.onValueChanged.RemoveListener(OnValueChanged);
            dropdown.onValueChanged.AddListener(OnValueChanged);
		}

		void OnValueChanged(int index)
		{
            Dropdown dropdown = GetComponent<Dropdown>();
            if (index < 0)
            {
                index = 0;
                dropdown.value = index;
            }
            LocalizationManager.CurrentLanguage = dropdown.options[index].text;
		}
    }
}
