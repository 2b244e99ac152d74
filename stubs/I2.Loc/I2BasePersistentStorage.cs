// Stand-in for I2.Loc.I2BasePersistentStorage (I2 Localization): settings kept in PlayerPrefs.
using UnityEngine;

namespace I2.Loc
{
    public class I2BasePersistentStorage
    {
        public virtual string GetSetting_String(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public virtual void SetSetting_String(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }
    }
}
