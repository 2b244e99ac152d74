using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace I2.Loc
{
    public enum eLanguageDataFlags
    {
        DISABLED = 1,
        KEEP_LOADED = 2,
        NOT_LOADED = 4
    }

	public enum eSpreadsheetUpdateMode
	{
		None,
		Replace,
		Merge,
		AddNewTerms,
	}

	public enum TranslationFlag : byte
	{
		Normal = 1,
		AutoTranslated = 2
	}

	#region ePluralType

	public enum ePluralType
	{
		Zero,
		One,
		Two,
		Few,
		Many,
		Plural
	}
	#endregion

}
