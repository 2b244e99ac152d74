/*
 * Switches the active localization language to _Language when applied, and leaves it unchanged if
 * LocalizationManager does not know that language.
 */
using UnityEngine.UI;

namespace I2.Loc
{
	[UnityEngine.AddComponentMenu("I2/Localization/SetLanguage Button")]
	public class SetLanguage : UnityEngine.MonoBehaviour
	{
		public string _Language;

		//--[ Unity Methods ]----------------------------------------

		void OnClick ()
		{
			ApplyLanguage ();
		}
		public void ApplyLanguage()
		{
			if (LocalizationManager.HasLanguage (_Language)) {
				LocalizationManager.CurrentLanguage = _Language;
			}

		}
	}
}
