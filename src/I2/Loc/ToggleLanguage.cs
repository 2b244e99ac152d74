using System;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

namespace I2.Loc
{
    public class ToggleLanguage : MonoBehaviour
    {
        void Start()
        {
            Invoke("test", 3);
        }

        void test()
        {
            // Compute the index of the next language, wrapping around to the first one
            List<string> alllanguages = I2.Loc.LocalizationManager.GetAllLanguages(true);
            int iLanguage = alllanguages.IndexOf(I2.Loc.LocalizationManager.CurrentLanguage);

            // With three languages, index 2 wraps to 0; a language that isn't found (-1) restarts
            // at 0.
            if (iLanguage < 0)
                iLanguage = 0;  // Language not found
            else
                iLanguage = (iLanguage + 1) % alllanguages.Count;  // Find the next language
            I2.Loc.LocalizationManager.CurrentLanguage = alllanguages[iLanguage];

            // Reschedules itself, so this repeats every three seconds.
            Invoke("test", 3);
        }
    }
}
