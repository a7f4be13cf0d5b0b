using Talbefen.Extensions;
using UnityEngine;

namespace CatCafe.Managers
{
    /// <summary>
    /// The scroll views for choosing furniture and cats, and the delivery rewards list; each is
    /// open while its child object is active.
    /// </summary>
    public class ItemSelectionScrollViewManager : MonoBehaviour
    {
        GameObject _furnitureScrollView;
        GameObject _catScrollView;
        GameObject _rewards;

        void Awake()
        {
            _furnitureScrollView = transform.SearchForNamedChild("FurnitureScrollView").gameObject;
            _catScrollView = transform.SearchForNamedChild("CatScrollView").gameObject;
            _rewards = transform.SearchForNamedChild("Rewards").gameObject;
        }

        public bool IsFurnitureScrollViewOpen()
        {
            return _furnitureScrollView.activeSelf;
        }

        public bool IsCatScrollViewOpen()
        {
            return _catScrollView.activeSelf;
        }

        public void HideRewards()
        {
            _rewards.SetActive(false);
        }
    }
}
