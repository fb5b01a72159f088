// Stand-in for the skeletal-animation runtime's atlas types (AtlasAsset, Atlas, AtlasAttachmentLoader, RegionAttachment).
// No atlas art: an atlas holds no regions, so a region asked for by name is blank (no size).
using UnityEngine;

public class AtlasAsset : ScriptableObject
{
    Spine.Atlas atlas;

    public Spine.Atlas GetAtlas() { return atlas ?? (atlas = new Spine.Atlas()); }
}

namespace Spine
{
    public class Atlas { }

    public class Skin { }

    public class AtlasAttachmentLoader
    {
        public AtlasAttachmentLoader(Atlas[] atlases) { }

        public RegionAttachment NewRegionAttachment(Skin skin, string name, string path) { return new RegionAttachment(); }
    }

    public class RegionAttachment
    {
        public float Width, Height, RegionOriginalWidth, RegionOriginalHeight;

        // Nothing to do: color and offsets are for drawing, and nothing is drawn.
        public void SetColor(Color color) { }
        public void UpdateOffset() { }
    }
}
