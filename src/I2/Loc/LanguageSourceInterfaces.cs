using System;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace I2.Loc
{
	public interface ILanguageSource
	{
		LanguageSourceData SourceData { get; set; }
	}

	public interface ILocalizationParamsManager
	{
		string  GetParameterValue( string Param );
	}

	public interface IResourceManager_Bundles
	{
		UnityEngine.Object LoadFromBundle (string path, Type assetType);
	}
}
