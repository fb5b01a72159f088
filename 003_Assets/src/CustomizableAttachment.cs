/*
 * Keeps its own copy of a sprite list for one Spine slot and skin, and registers each sprite as an
 * attachment on the skeleton data of a SkeletonRenderer. It then shows one of them in the slot by
 * array index, using the sprite's name as the attachment name. Passing a new renderer to Reset
 * registers the same sprites on that renderer.
 */
using UnityEngine;   
using Spine.Unity;

public class CustomizableAttachment
{
    private string slotName;
    private string skin;
    private SkeletonRenderer skeletonRenderer;
    private Sprite[] sprites;
    public CustomizableAttachment(string _slotName, string _skin, SkeletonRenderer _skeletonRenderer, Sprite[] _sprites)
    {
        // Clears any earlier state before the fields are filled in.
        Reset();
        slotName = _slotName;
        skin = _skin;
        skeletonRenderer = _skeletonRenderer;
        // The array is copied element by element, so later changes to the caller's array do not
        // change which sprites this object uses.
        sprites = new Sprite[_sprites.Length];
        for(int i = 0; i < _sprites.Length; i++)
        {
            sprites[i] = _sprites[i];
        }
        InitSlotWithSprites();
    }

    public void Reset()
    {
        slotName = null;
        skin = null;
        skeletonRenderer = null;
        if(sprites != null)
        {
            for(int i = 0; i < sprites.Length; i++)
            {
                sprites[i] = null;
            }
        }
        sprites = null;
    }

    public void Reset(SkeletonRenderer _skeletonRenderer)
    {
        skeletonRenderer = _skeletonRenderer;
        InitSlotWithSprites();
    }

    public void InitSlotWithSprites()
    {
        for(int i = 0; i < sprites.Length; i++)
        {
            skeletonRenderer.skeleton.Data.AddUnitySprite(slotName, sprites[i], skin, "tk2d/BlendVertexColor");
        }
    }

    public void SetAttachmentToSlot(int index)
    {
        // An index at or past the end of the array, or a null sprite entry, leaves the slot's
        // current attachment unchanged.
        if(index < sprites.Length && sprites[index] != null)
        {
            skeletonRenderer.skeleton.SetAttachment(slotName, sprites[index].name);
        }
    }
}
