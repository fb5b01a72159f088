/*
 * On each OnReset of the SkeletonRenderer, builds a region attachment from the atlas for every
 * slot/region pair and assigns it to that slot.
 */
using System;
using UnityEngine;

using Spine;

public class AtlasRegionAttacher : MonoBehaviour {
	[Serializable]
	public class SlotRegionPair {
		[SpineSlot] public string slot;
		[SpineAtlasRegion] public string region;
	}

	public AtlasAsset atlasAsset;
	public SlotRegionPair[] attachments;
	Atlas atlas;

	void Awake () {
		GetComponent<SkeletonRenderer>().OnReset += Apply;
	}

	void Apply (SkeletonRenderer skeletonRenderer) {
		atlas = atlasAsset.GetAtlas();
		AtlasAttachmentLoader loader = new AtlasAttachmentLoader(new[] { atlas });

		float scale = skeletonRenderer.skeletonDataAsset.scale;
		foreach (SlotRegionPair pair in attachments) {
			RegionAttachment attachment = loader.NewRegionAttachment(null, pair.region, pair.region);
			// The size is the region's original pixel size times the skeleton data scale, so a
			// 200x100 region at scale 0.01 becomes 2x1.
			attachment.Width = attachment.RegionOriginalWidth * scale;
			attachment.Height = attachment.RegionOriginalHeight * scale;
			attachment.SetColor(Color.white);
			// This runs after sizing so the offsets use the new width and height.
			attachment.UpdateOffset();

			Slot slot = skeletonRenderer.skeleton.FindSlot(pair.slot);
			slot.Attachment = attachment;
		}
	}
}
