// The cat info panel with its buttons and heart meter, and the cat cards that open it, with the
// children their code looks up by name.
using Spine.Unity;
using UnityEngine.UI;
using CatCafe.UI.CatInfo;
using CatCafe.UI.CatInventory;

public static partial class Scenes
{
    static partial void AddCatObjects(GameInstaller installer)
    {
        Add<Text>("UI/CatInfo/Level");
        Add<SkeletonAnimation>("UI/CatInfo/CatSkeleton");
        Add<HeartMeter>("UI/CatInfo/HeartMeter");
        foreach (string part in new[] { "Bar/Image", "Bar/Border", "Bar/BarGlow" })
        {
            Add<Image>("UI/CatInfo/HeartMeter/" + part);
        }
        Add<Text>("UI/CatInfo/HeartMeter/HeartValue");
        Add<CatInfoCloseButton>("UI/CatInfo/CloseButton");
        Add<CatInfoUpgradeCatButton>("UI/CatInfo/UpgradeButton");
        Add<CatInfoGetItemsButton>("UI/CatInfo/GetItemsButton");
        installer.CatInfoContainer.gameObject.SetActive(false);

        for (int i = 0; i < 3; i++)
        {
            Add<SkeletonAnimation>("UI/CatInventory/CatCard" + i + "/CatSkeleton").AnimationName = "Idle";
            Add<CatInventoryCards>("UI/CatInventory/CatCard" + i);
            Add<CatInfoOpenButton>("UI/CatInventory/CatCard" + i);
        }
    }
}
