/*
 * Enums for the app's settings and the screen fader, plus two empty serializable parameter
 * classes. AppState.Aspect picks a MageAppAspectRatio within 0.02 of each ratio. For
 * MageAppFadingMode, In clears the screen and OutContinued darkens it and stays.
 */
using System;

public enum MageAppType
{
	Freemium,
	Full,
	Lite
}

public enum MageAppUILang
{
	none,
	en,
	ru,
	jp,
	fr,
	sp,
	it,
	pt,
	de,
	cn,
	kr,
	tr
}

public enum MageAppUIViewMode
{
	None,
	CrossPromotionView,
	InAppView,
	BuyFullVersionView
}

public enum MageAppCategory
{
	Education,
	Games
}

public enum MageAppAndroidStore
{
	GooglePlay,
	Amazon
}

public enum MageAppBrand
{
	MAGE
}

public enum MageAppStore
{
	Default
}

/// <summary>
/// Screen aspect ratios, long side over short.
/// </summary>
public enum MageAppAspectRatio
{
	Aspect4x3,
	Aspect3x2,
	Aspect16x10,
	Aspect5x3,
	Aspect16x9,
	AspectOthers
}

public enum MageAppFadingMode
{
	In,
	OutContinued
}

namespace Mage.Effects
{
	[Serializable]
	public class FadingParams
	{
	}

	[Serializable]
	public class BackScreenParams
	{
	}
}
