// The customer prefab with its skeleton, name tag and timer, the door, the drag hint's arrow and
// text (hidden), the furniture and cat cards, the HUD counters, and the children that the thought
// bubble and collectable prefabs look up by name.
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using CatCafe.Animators;
using CatCafe.Behaviours;
using CatCafe.UI.CollectableUI;
using CatCafe.UI.UIButton;

public static partial class Scenes
{
    /// <summary>
    /// Adds components to the customer, bubble and collectable prefabs and to scene objects, at the
    /// child paths that their code looks up by name.
    /// </summary>
    static partial void AddCustomerObjects(GameInstaller installer)
    {
        GameObject customer = installer.CustomerPrefab.gameObject;
        customer.AddComponent<CustomerAnimator>();
        // Only "Base" gets the skeleton. The arm, back and shadow children get just a MeshRenderer
        // each.
        Child(customer, "Base").AddComponent<SkeletonAnimation>();
        foreach (string part in new[] { "R_Arm", "L_Arm", "Back", "Shadow" })
        {
            Child(customer, part).AddComponent<MeshRenderer>();
        }
        Child(customer, "NameTag").AddComponent<CustomerNameRenderer>();
        // Child finds the existing FrontText on the next call, so both components land on the same
        // object.
        Child(customer, "NameTag/FrontText").AddComponent<TextMesh>().font = new Font();
        Child(customer, "NameTag/FrontText").AddComponent<ShadowedTextMesh>();
        Child(customer, "NameTag/InfoIcon").AddComponent<SpriteRenderer>();
        Child(customer, "Timer").AddComponent<CustomerTimer>();
        Child(customer, "Timer/TimerText").AddComponent<TextMesh>();

        installer.DoorAnimator = Add<DoorAnimator>("World/Door");
        Add<SpriteRenderer>("World/Door/Door").sprite = Resources.Load<Sprite>("Sprites/Environment/RedDoor_1");

        SpriteRenderer arrow = Add<SpriteRenderer>("UI/DragHint/Arrow");
        arrow.sprite = Resources.Load<Sprite>("Sprites/Hints/Arrow");
        // The arrow and text are hidden by disabling their renderers, so their objects stay
        // active.
        arrow.enabled = false;
        // Adding a TextMesh brings a MeshRenderer with it, and that renderer is the one disabled
        // here.
        Add<TextMesh>("UI/DragHint/Text").GetComponent<MeshRenderer>().enabled = false;
        // The furniture card sits left of the cat card. Both sit at y -4 in world space.
        Add<RectTransform>("UI/ItemSelection/FurnitureScrollView/FurnitureCard").position = new Vector2(-2f, -4f);
        Add<RectTransform>("UI/ItemSelection/CatScrollView/CatCard").position = new Vector2(2f, -4f);
        Add<Text>("UI/HUD/HeartsText").transform.position = new Vector2(-4f, 6f);
        Add<Text>("UI/HUD/FurnitureText").transform.position = new Vector2(4f, 6f);

        // The regular bubble keeps its icons under DefaultView. The VIP bubble has AttentionIcon
        // directly under its renderer.
        BubbleChildren(installer.ThoughtBubblePrefab.gameObject, "DefaultView/AttentionIcon", "DefaultView/TraitMatchIcon");
        BubbleChildren(installer.VIPThoughtBubblePrefab.gameObject, "AttentionIcon", "VIPView/Trait1", "VIPView/Trait2", "VIPView/Trait3");

        GameObject collectable = installer.CollectableUIPrefab.gameObject;
        collectable.AddComponent<Image>();
        collectable.AddComponent<CustomButton>();
        collectable.AddComponent<CollectableUIButton>();
        Child(collectable, "RewardValue").AddComponent<Text>();
    }

    /// <summary>
    /// Every path, trails and icons alike, is relative to ThoughtBubbleRenderer, not to the
    /// bubble's root.
    /// </summary>
    static void BubbleChildren(GameObject bubble, params string[] icons)
    {
        bubble.AddComponent<Collider2D>();
        GameObject renderer = Child(bubble, "ThoughtBubbleRenderer");
        renderer.AddComponent<SpriteRenderer>();
        foreach (string path in new[] { "Trails/Trail1", "Trails/Trail2" }) Child(renderer, path).AddComponent<SpriteRenderer>();
        foreach (string path in icons) Child(renderer, path).AddComponent<SpriteRenderer>();
    }

    // A child at the path under a prefab, made with its parents as needed.
    static GameObject Child(GameObject parent, string path)
    {
        // Each segment is matched only among the current object's direct children. A repeated path
        // therefore reuses the objects instead of duplicating them.
        foreach (string name in path.Split('/'))
        {
            Transform found = parent.transform.Find(name);
            if (found == null)
            {
                found = new GameObject(name).transform;
                // With worldPositionStays false, the new child keeps a default local transform and
                // sits at its parent's origin.
                found.SetParent(parent.transform, false);
            }
            parent = found.gameObject;
        }
        return parent;
    }
}
