// Stand-in for the Spine runtime (namespace Spine): skeleton data, skeleton, bones, slots, skins and
// attachments. There is no art: a root bone only; skins, slots, attachments and animations a skeleton
// is asked for are made on demand, each animation lasting DefaultAnimationDuration.
using System.Collections.Generic;
using System.Linq;

namespace Spine
{
    public class BoneData
    {
        public string Name { get; private set; }

        public BoneData(string name) { Name = name; }
    }

    public class Bone
    {
        public BoneData Data { get; private set; }
        public float X, Y;

        public Bone(BoneData data) { Data = data; }

        // Skeleton space: the root bone's offsets are its world position.
        public float WorldX => X;
        public float WorldY => Y;
    }

    public class SlotData
    {
        public string Name { get; private set; }
        public int Index { get; private set; }

        public SlotData(int index, string name) { Index = index; Name = name; }
    }

    public class Attachment
    {
        public string Name { get; private set; }
        public Attachment(string name) { Name = name; }
        public virtual Attachment Copy() => new Attachment(Name);
    }

    public class Slot
    {
        public SlotData Data { get; private set; }
        public Attachment Attachment;

        public Slot(SlotData data) { Data = data; }

        // The placeholder's setup pose shows no attachment.
        public void SetToSetupPose() => Attachment = null;

    }

    public class Skin
    {
        readonly Dictionary<KeyValuePair<int, string>, Attachment> _attachments = new Dictionary<KeyValuePair<int, string>, Attachment>();

        public string Name { get; private set; }
        public Skin(string name) { Name = name; }

        public IEnumerable<KeyValuePair<KeyValuePair<int, string>, Attachment>> Attachments => _attachments;
        public void SetAttachment(int slotIndex, string name, Attachment attachment) => _attachments[new KeyValuePair<int, string>(slotIndex, name)] = attachment;
        public Attachment GetAttachment(int slotIndex, string name) => _attachments.TryGetValue(new KeyValuePair<int, string>(slotIndex, name), out Attachment a) ? a : null;
    }

    public class Animation
    {
        public string Name { get; private set; }
        public float Duration;

        public Animation(string name, float duration) { Name = name; Duration = duration; }
    }

    public class SkeletonData
    {
        const float DefaultAnimationDuration = 1f;

        public List<BoneData> Bones = new List<BoneData>();
        public List<SlotData> Slots = new List<SlotData>();
        public List<Skin> Skins = new List<Skin>();
        public List<Animation> Animations = new List<Animation>();
        public Skin DefaultSkin = new Skin("default");

        public SkeletonData()
        {
            Skins.Add(DefaultSkin);
            Bones.Add(new BoneData("root"));
        }

        public SlotData FindSlot(string name) => Slots.FirstOrDefault(s => s.Name == name);
        public Skin FindSkin(string name) => Skins.FirstOrDefault(s => s.Name == name);

        // An animation the data does not list yet is added with the default duration.
        public Animation FindAnimation(string name)
        {
            Animation found = Animations.FirstOrDefault(a => a.Name == name);
            if (found == null) Animations.Add(found = new Animation(name, DefaultAnimationDuration));
            return found;
        }
    }

    public class Skeleton
    {
        public SkeletonData Data { get; private set; }
        public List<Bone> Bones { get; private set; }
        public List<Slot> Slots { get; private set; }
        public Skin Skin;
        public bool FlipX;
        internal object Owner;

        public Skeleton(SkeletonData data)
        {
            Data = data;
            Bones = data.Bones.Select(b => new Bone(b)).ToList();
            Slots = data.Slots.Select(s => new Slot(s)).ToList();
        }

        // A slot the placeholder data lacks is added, so named slots always exist.
        public Slot FindSlot(string name)
        {
            Slot found = Slots.FirstOrDefault(s => s.Data.Name == name);
            if (found != null) return found;
            SlotData data = Data.FindSlot(name);
            if (data == null) Data.Slots.Add(data = new SlotData(Data.Slots.Count, name));
            Slots.Add(found = new Slot(data));
            return found;
        }

        public int FindSlotIndex(string name) => FindSlot(name).Data.Index;

        // An unknown skin name makes a new, empty skin in the data.
        public void SetSkin(string skinName)
        {
            Skin skin = Data.FindSkin(skinName);
            if (skin == null) Data.Skins.Add(skin = new Skin(skinName));
            SetSkin(skin);
        }

        public void SetSkin(Skin newSkin) => Skin = newSkin;

        // The current skin's, else the default skin's; the placeholder art has every attachment.
        public Attachment GetAttachment(int slotIndex, string attachmentName) =>
            Skin?.GetAttachment(slotIndex, attachmentName) ?? Data.DefaultSkin.GetAttachment(slotIndex, attachmentName) ?? new Attachment(attachmentName);

        public void SetAttachment(string slotName, string attachmentName)
        {
            Slot slot = FindSlot(slotName);
            slot.Attachment = attachmentName == null ? null : GetAttachment(slot.Data.Index, attachmentName);
        }

        public void SetSlotsToSetupPose() => Slots.ForEach(s => s.SetToSetupPose());
    }
}
