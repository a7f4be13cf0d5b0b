// A cat, the cat and kitten prefabs, the kitten's box and a collectible, each with the skeleton and
// renderer children their animators look up by name; the furniture root with an interactive box, TV
// and butterfly (asleep until set up, as a spawned piece is); a cell and the debug shapes.
using Spine.Unity;
using UnityEngine;
using CatCafe;
using CatCafe.Animators;
using CatCafe.Behaviours;
using CatCafe.Data;
using CatCafe.Instances;
using CatCafe.Managers;

public static partial class Scenes
{
    static partial void AddAnimatorObjects(GameInstaller installer)
    {
        Add<BehaviourBase>("World/Cat").transform.position = new Vector2(1f, 2f);
        Add<CatAnimator>("World/Cat");
        Skeleton("World/Cat/Skeleton", "0", "1", "2");
        Add<SpriteRenderer>("World/Cat/Shadow");
        NameTag<CatNameRenderer>("World/Cat/NameTag");

        installer.CatPrefab = Prefab<CatAnimator>("Cat");
        Body<BehaviourBase>(installer.CatPrefab.gameObject, "0", "1", "2");
        installer.KittenPrefab = Prefab<KittenAnimator>("Kitten");
        Body<KittenBehaviour>(installer.KittenPrefab.gameObject, "Base", "Head", "L_Ear");
        Add<BehaviourBase>("World/KittenBox");
        installer.KittenBox = Add<KittenBoxAnimator>("World/KittenBox");
        Add<SpriteRenderer>("World/KittenBox/Sprite").sprite = Resources.Load<Sprite>("Sprites/KittenBox/Kitten_Box_Closed");

        Add<CollectibleBehaviour>("World/Collectible");
        Add<CollectibleAnimator>("World/Collectible").BaseRenderer = Skeleton("World/Collectible/Skeleton").GetComponent<MeshRenderer>();

        installer.FurnitureRoot = Add<FurnitureRoot>("World/Furniture");
        DataProvider<FurnitureItemData> furniture = DataManager.Load<FurnitureItemData>("Data/Furniture");
        Furniture<InteractiveBox>("World/Furniture/Box", furniture.GetByID("FURN_018"));
        Furniture<InteractiveTV>("World/Furniture/TV", furniture.GetByID("FURN_023"));
        Furniture<InteractiveButterfly>("World/Furniture/Butterfly", furniture.GetByID("FURN_001"));

        Add<CellRenderer>("World/Cell");
        Add<SpriteRenderer>("World/Cell/Sprite");
        Add<DebugCross>("World/Debug/Cross");
        Add<DebugSquare>("World/Debug/Square");
        Add<RectTransform>("World/Debug/Rectangle").sizeDelta = new Vector2(2f, 1f);
        Add<DebugRectangle>("World/Debug/Rectangle");
    }

    static SkeletonAnimation Skeleton(string path, params string[] parts)
    {
        SkeletonAnimation skeleton = Add<SkeletonAnimation>(path);
        foreach (string part in parts) Add<MeshRenderer>(path + "/" + part);
        return skeleton;
    }

    // A cat's or kitten's prefab: its behaviour, the skeleton with the renderer parts, and the shadow.
    static void Body<T>(GameObject prefab, params string[] parts) where T : BehaviourBase
    {
        prefab.AddComponent<T>();
        Child(prefab, "Skeleton").AddComponent<SkeletonAnimation>();
        foreach (string part in parts) Child(prefab, "Skeleton/" + part).AddComponent<MeshRenderer>();
        Child(prefab, "Shadow").AddComponent<SpriteRenderer>();
    }

    // A name tag renderer with its shadowed front text.
    static void NameTag<T>(string path) where T : Component
    {
        Add<T>(path);
        Add<TextMesh>(path + "/FrontText").font = new Font();
        Add<ShadowedTextMesh>(path + "/FrontText");
    }

    // A placed piece: its behaviour holds the saved instance; the sprite with its foreground, the
    // skeleton and the interaction spot are children.
    static void Furniture<T>(string path, FurnitureItemData data) where T : InteractiveFurnitureAnimatorBase
    {
        FurnitureBehaviour behaviour = Add<FurnitureBehaviour>(path);
        behaviour.ItemInstance = new FurnitureInstance(data) { Behaviour = behaviour, IsPlaced = true };
        Add<T>(path).Instance = (FurnitureInstance)behaviour.ItemInstance;
        Skeleton(path + "/FurnitureRenderer/FurnitureSkeleton");
        Add<SpriteRenderer>(path + "/Sprite");
        Add<FurnitureAnimator>(path + "/Sprite");
        Add<SpriteRenderer>(path + "/Sprite/ForegroundRenderer");
        Add<FurnitureInteraction>(path + "/Interaction");
        Object(path).SetActive(false);
    }
}
