using Talbefen.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace CatCafe.UI.Panel
{
    /// <summary>
    /// The HUD with the player's counters; collectables fly to the counter of their currency.
    /// </summary>
    public class StatusPanel : MonoBehaviour
    {
        public Text HeartsText;
        public Text FurnitureText;

        private void Awake()
        {
            HeartsText = transform.SearchForNamedChild<Text>("HeartsText");
            FurnitureText = transform.SearchForNamedChild<Text>("FurnitureText");
        }
    }
}
