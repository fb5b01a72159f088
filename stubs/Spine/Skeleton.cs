// Stand-in for the skeletal-animation runtime's Skeleton, SkeletonData and Slot.
// No skeleton data: a slot asked for by name is made blank on first use; there are no bones; attachments are the
// sprites registered on the data.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class SkeletonData
    {
        readonly Dictionary<string, RegionAttachment> attachments = new Dictionary<string, RegionAttachment>();

        /// <summary>Registers the sprite as an attachment of the slot, named after the sprite.</summary>
        public void AddUnitySprite(string slotName, Sprite sprite, string skinName, string shaderName)
        {
            attachments[slotName + "\n" + sprite.name] = new RegionAttachment();
        }

        internal RegionAttachment FindAttachment(string slotName, string attachmentName)
        {
            RegionAttachment found;
            attachments.TryGetValue(slotName + "\n" + attachmentName, out found);
            return found;
        }
    }

    public class Skeleton
    {
        readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();
        public bool flipX;
        public float R = 1f, G = 1f, B = 1f, A = 1f;

        internal Skeleton(SkeletonData data) { Data = data; }

        public SkeletonData Data { get; private set; }
        public bool FlipX { get { return flipX; } set { flipX = value; } }

        public Slot FindSlot(string slotName)
        {
            Slot slot;
            if (!slots.TryGetValue(slotName, out slot)) slots[slotName] = slot = new Slot();
            return slot;
        }

        /// <summary>Shows the named attachment in the slot (null: none); it must be registered for that slot.</summary>
        public void SetAttachment(string slotName, string attachmentName)
        {
            RegionAttachment attachment = attachmentName == null ? null : Data.FindAttachment(slotName, attachmentName);
            if (attachment == null && attachmentName != null)
                throw new ArgumentException("No attachment " + attachmentName + " for slot " + slotName);
            FindSlot(slotName).Attachment = attachment;
        }

        public void SetToSetupPose()
        {
            SetBonesToSetupPose();
            SetSlotsToSetupPose();
        }

        /// <summary>Nothing to do: with no skeleton data there are no bones.</summary>
        public void SetBonesToSetupPose() { }

        /// <summary>Every slot back to its setup: opaque, and no attachment (a blank slot has none).</summary>
        public void SetSlotsToSetupPose()
        {
            foreach (Slot slot in slots.Values)
            {
                slot.A = 1f;
                slot.Attachment = null;
            }
        }
    }

    public class Slot
    {
        public float A = 1f;
        public RegionAttachment Attachment;
    }
}
