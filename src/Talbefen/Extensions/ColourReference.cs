/*
 * Maps each ColourEnum value to a fixed UnityEngine Color given as red, green and blue from 0 to
 * 1; that Color constructor sets alpha to 1, so every colour is opaque.
 */
using UnityEngine;

namespace Talbefen.Extensions
{
    public enum ColourEnum
    {
        HeartPink,
        IncompleteBar,
        PinkColourText,
        LightColourText,
        BrownColourText
    }

    /// <summary>
    /// The game's named UI colours.
    /// </summary>
    public static class ColourReference
    {
        public static Color GetColour(ColourEnum colour)
        {
            switch (colour)
            {
                case ColourEnum.HeartPink:
                    return new Color(1f, 0.41f, 0.62f);
                case ColourEnum.IncompleteBar:
                    return new Color(0.55f, 0.47f, 0.42f);
                case ColourEnum.PinkColourText:
                    return new Color(0.93f, 0.35f, 0.55f);
                case ColourEnum.LightColourText:
                    return new Color(1f, 0.97f, 0.9f);
                // BrownColourText has no case of its own and lands here, as does any integer cast
                // to ColourEnum outside the named values.
                default:
                    return new Color(0.45f, 0.29f, 0.2f);
            }
        }
    }
}
