/*
 * Shared static colours for tiles, letter boxes, world backgrounds and text, written as 0–255
 * channel values. BackgroundColorForWorld maps a world index to its background colour.
 */
using UnityEngine;

public class ColorPalette 
{
	public static Color OrangeDark = new Color(220F/255F, 74F/255F, 11F/255F, 1F);
	public static Color Orange = new Color(239F/255F, 140F/255F, 25F/255F, 1F);
	public static Color OrangeLight = new Color(243F/255F, 170F/255F, 76F/255F, 1F);
	public static Color WhiteCream = new Color(255F/255F, 243F/255F, 233F/255F, 1F);
	
	public static Color TileDeselectedBackground = FromDecimalRgb(107, 198, 190);
	public static Color TileDeselectedLetter     = FromDecimalRgb(255,238,228);
	
	/// <summary>
	/// Color is a struct, so this copies the value at type initialisation; later changes to
	/// TileDeselectedLetter do not carry over.
	/// </summary>
	public static Color TileSelectedLetter     = TileDeselectedLetter;
	public static Color TileSelectedBackground = FromDecimalRgb(32, 136, 125);
	
	public static Color TileWrongBackground = FromDecimalRgb(240, 128, 65);
	public static Color TileWrongLetter     = FromDecimalRgb(203, 102, 48);
	
	public static Color TileDeadEndBackground = FromDecimalRgb(135, 135, 135);
	public static Color TileDeadEndLetter     = FromDecimalRgb(166, 166, 166);
	
	/// <summary>
	/// The alpha is also on the 0–255 scale, so 128 becomes about 0.502.
	/// </summary>
	public static Color LetterBoxEmpty     = FromDecimalRgba(211, 211, 211, 128);
	public static Color LetterBoxPurchased = FromDecimalRgb(229, 193, 0);
	public static Color LetterBoxAnswered  = FromDecimalRgb(229, 193, 0);

	
	public static Color WorldStoneAgeBgColor     = FromDecimalRgb(222, 236, 239);
	public static Color WorldAncientGreeceBgColor = FromDecimalRgb(236, 249, 249);
	public static Color WorldEgyptBgColor      = FromDecimalRgb(237, 228, 246);
	public static Color WorldChinaBgColor        = FromDecimalRgb(230, 252, 231);
	public static Color WorldRenaissanceBgColor   = FromDecimalRgb(245, 231, 239);
	public static Color WorldMiddleAgesColor = FromDecimalRgb(250, 232, 230);
	public static Color WorldIndustrialRevoColor       = FromDecimalRgb(239, 238, 219);
	public static Color WorldSpaceRaceColor = FromDecimalRgb(227, 227, 241);
	public static Color WorldInfoAgeColor = FromDecimalRgb(228, 245, 253);
	public static Color WorldPresentColor      = FromDecimalRgb(242, 224, 224);
	public static Color WorldFutureColor     = FromDecimalRgb(229, 242, 222);
	
	public static Color StartScreenBackgroundColor = FromDecimalRgb(232, 248, 248);
	
	/// <summary>
	/// Same RGB as TextDarkGrey with alpha 0, fully transparent.
	/// </summary>
	public static Color TextDarkGreyTransparent = FromDecimalRgba(54, 58, 62, 0);
	public static Color TextDarkGrey = FromDecimalRgb(54, 58, 62);

	/// <summary>
	/// Divides every channel, alpha included, by 255: (255, 238, 228, 255) becomes (1, 0.933,
	/// 0.894, 1).
	/// </summary>
	static Color FromDecimalRgba(float r, float g, float b, float a)
	{
		return new Color(r/255F, g/255F, b/255F, a/255F);
	}
	static Color FromDecimalRgb(float r, float g, float b)
	{
		return FromDecimalRgba(r,g,b, 255);
	}

	/// <summary>
	/// The index order is set by this switch, not by the field order above: index 1 returns the
	/// Egypt colour and index 2 the Ancient Greece colour. Any index outside 0–10 returns black.
	/// </summary>
	public static Color BackgroundColorForWorld(int world)
	{
		switch (world)
		{
		case 0:
			return WorldStoneAgeBgColor;
		case 1:
			return WorldEgyptBgColor;
		case 2:
			return WorldAncientGreeceBgColor;
		case 3:
			return WorldChinaBgColor;
		case 4:
			return WorldRenaissanceBgColor;
		case 5:
			return WorldMiddleAgesColor;
		case 6:
			return WorldIndustrialRevoColor;
		case 7:
			return WorldSpaceRaceColor;
		case 8:
			return WorldInfoAgeColor;
		case 9:
			return WorldPresentColor;
		case 10:
			return WorldFutureColor;
		}

		return Color.black;
	}
}
