using System;
using System.Collections.Generic;
using CatCafe.Data;
using CatCafe.Enums;
using CatCafe.Instances;
using CatCafe.UI;
using CatCafe.UI.ModalDialogue;
using CatCafe.UIControllers;
using UnityEngine;
using Zenject;

namespace CatCafe.Managers
{
    /// <summary>
    /// Builds the game's modal dialogues and hands them to the ModalDialogueController's queue.
    /// </summary>
    public class ModalDialogueManager
    {
        ModalDialogueController _modalDialogueController;
        SpriteResourceManager _spriteResourceManager;
        // Each load of the game scene makes a new manager; only the live one shows the banner.
        static Action<int, LevelData> _levelUpHandler;

        [Inject]
        public void Initialise(ModalDialogueController modalDialogueController, SpriteResourceManager spriteResourceManager, InventoryManager inventoryManager)
        {
            _modalDialogueController = modalDialogueController;
            _spriteResourceManager = spriteResourceManager;
            inventoryManager.OnPlayerLevelUp -= _levelUpHandler;
            _levelUpHandler = CreateLevelUpDialogue;
            inventoryManager.OnPlayerLevelUp += _levelUpHandler;
        }

        public void CreateNotificationDialogue(string title, string description, bool canDeny, OnDialogueDismissedHandler onDialogueDismissed, string description2 = "")
        {
            _modalDialogueController.QueueModalDialogue(new ModalDialogueBase(title, description, canDeny, ModalDialogueType.Notification, onDialogueDismissed, 0.2f, description2));
        }

        /// <summary>
        /// The level-up banner: the new level and, for each of its three rewards, the currency's
        /// sprite and a text such as "10 SC".
        /// </summary>
        public void CreateLevelUpDialogue(int level, LevelData levelData)
        {
            List<Sprite> sprites = levelData.Rewards.ConvertAll(r => _spriteResourceManager.LoadSpriteFromBundle("Sprites/Currencies", _spriteResourceManager.GetCurrencySpriteName(r.Currency)));
            List<string> texts = levelData.Rewards.ConvertAll(r => r.Amount + " " + r.Currency);
            _modalDialogueController.QueueModalDialogue(new LevelUpModalBase(level)
            {
                RewardSprite1 = sprites[0], RewardSprite2 = sprites[1], RewardSprite3 = sprites[2],
                RewardDescription1 = texts[0], RewardDescription2 = texts[1], RewardDescription3 = texts[2]
            });
        }

        public void CloseModalDialogue(bool accept)
        {
            _modalDialogueController.TriggerCloseOfCurrentDialogue(accept);
        }

        /// <summary>
        /// Tells the player the currency is short, for example NOT_ENOUGH_SC.
        /// </summary>
        public void CreatePurchaseMoreCurrencyPrompt(Currency currency)
        {
            _modalDialogueController.QueueModalDialogue(new ModalDialogueBase
            {
                Title = "NOT_ENOUGH_" + currency.ToString().ToUpper(),
                Description = "PURCHASE_MORE_CURRENCY",
                Description2 = string.Empty,
                ModalType = ModalDialogueType.PurchaseMoreCurrency,
                AnimationDuration = 0.2f
            });
        }

        /// <summary>
        /// On a VIP bio, reveals the newest unlocked trait that the panel left hidden.
        /// </summary>
        public void OnCustomerBioPanelOpened(CustomerBioPanel customerBioPanel)
        {
            var vipCustomer = customerBioPanel.CustomerInstance as VIPCustomerInstance;
            if (customerBioPanel.IsVIPPanel && vipCustomer != null && vipCustomer.NoFieldsRevealed < vipCustomer.UnlockedTraits.Length)
            {
                customerBioPanel.FadeInFields(vipCustomer.NoFieldsRevealed);
                vipCustomer.NoFieldsRevealed++;
            }
        }
    }
}
