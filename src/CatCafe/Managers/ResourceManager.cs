/*
 * Turns game identifiers into art: most methods build an atlas path and a sprite name and load
 * through the injected SpriteResourceManager, which Initialise must supply before any lookup.
 * Furniture skeletons are the exception and load straight from Resources.
 */
using System;
using CatCafe.Enums;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace CatCafe.Managers
{
    /// <summary>
    /// Sprite and skeleton look-ups by icon, currency, trait, furniture and environment name.
    /// Sprites come through the SpriteResourceManager, so a missing one is a placeholder.
    /// </summary>
    public class ResourceManager
    {
        private SpriteResourceManager _spriteResourceManager;

        [Inject]
        public void Initialise(SpriteResourceManager spriteResourceManager)
        {
            _spriteResourceManager = spriteResourceManager;
        }

        public Sprite GetSpriteFromEnum(IconSpriteType iconSpriteType)
        {
            // The SpriteResourceManager's SpriteToAtlas table maps the icon type to an atlas and a
            // sprite name.
            var storage = _spriteResourceManager.SpriteToAtlas[iconSpriteType];
            return _spriteResourceManager.LoadSpriteFromBundle(storage.Atlas, storage.SpriteName);
        }

        /// <summary>
        /// The sprite is handed to the callback as soon as it is loaded.
        /// </summary>
        public void GetSpriteFromCurrencyAsync(Currency currency, Action<Sprite> onLoaded)
        {
            // Despite the name, the callback runs before this method returns.
            onLoaded(_spriteResourceManager.LoadSpriteFromBundle("Sprites/Currencies", _spriteResourceManager.GetCurrencySpriteName(currency)));
        }

        public Sprite GetSpriteFromCatTrait(CatTrait trait)
        {
            // The trait's enum name is the sprite name, for example Friendly loads "Friendly" from
            // Sprites/Traits.
            return _spriteResourceManager.LoadSpriteFromBundle("Sprites/Traits", trait.ToString());
        }

        public void GetSpriteFromCatTraitIntoImage(CatTrait trait, SpriteRenderer spriteRenderer)
        {
            spriteRenderer.sprite = GetSpriteFromCatTrait(trait);
        }

        public void GetSpriteFromCatTraitIntoImage(CatTrait trait, Image image)
        {
            // Overload for UI Image components; it does the same lookup as the SpriteRenderer one.
            image.sprite = GetSpriteFromCatTrait(trait);
        }

        /// <summary>
        /// For example Friendly gives "TRAIT_FRIENDLY".
        /// </summary>
        public string GetLocalizationKeyFromCatTrait(CatTrait trait)
        {
            // ToUpperInvariant keeps the key the same whatever the device's culture.
            return "TRAIT_" + trait.ToString().ToUpperInvariant();
        }

        public Sprite GetSpriteFromEnvironmentName(string environmentName)
        {
            return _spriteResourceManager.LoadSpriteFromBundle("Sprites/Environment", environmentName);
        }

        public Sprite GetSpriteFromFurnitureID(string furnitureID)
        {
            return _spriteResourceManager.LoadSpriteFromBundle("Sprites/Furniture", furnitureID);
        }

        public Sprite GetForegroundSpriteFromFurnitureID(string furnitureID)
        {
            // The foreground layer shares the furniture atlas, for example "Sofa" gives
            // "Sofa_Foreground".
            return _spriteResourceManager.LoadSpriteFromBundle("Sprites/Furniture", furnitureID + "_Foreground");
        }

        public SkeletonDataAsset GetInteractiveFurnitureSkeletonDataAsset(string furnitureID)
        {
            // Resources.Load returns null when no asset exists at Spine/Furniture/ plus the ID.
            return Resources.Load<SkeletonDataAsset>("Spine/Furniture/" + furnitureID);
        }
    }
}
