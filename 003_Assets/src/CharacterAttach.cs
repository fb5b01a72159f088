/*
 * Adds the headSprites to a Spine skeleton as attachments for one head slot and skin, then swaps
 * which one the head slot shows. SetupHeads runs from Start and must finish before SetHeadTo,
 * which relies on the skeletonRenderer it caches.
 */
using System;
using UnityEngine;
using Spine;

public class CharacterAttach : MarsBehaviour {
    [SpineSlot]
    public string headSlot;
    [SpineSkin]
    public string skin;
    public Sprite[] headSprites;
    public CharacterAttachment toufaL;
    public CharacterAttachment toufaR;
    public CharacterAttachment eye;
    public CharacterAttachment tou;

    SkeletonRenderer skeletonRenderer;

    void Start() {
        SetupHeads();
    }

    // Called from Start
    void SetupHeads() {
        skeletonRenderer = GetComponent<SkeletonRenderer>();
        for (int i = 0; i < headSprites.Length; i++) {
            skeletonRenderer.skeleton.Data.AddUnitySprite(headSlot, headSprites[i], skin, "tk2d/BlendVertexColor");
        }
        // Shows the eighth sprite at start, so headSprites needs at least eight entries. The four
        // extra slots are hidden by zero alpha.
        skeletonRenderer.skeleton.SetAttachment(headSlot, headSprites[7].name);
        skeletonRenderer.skeleton.FindSlot(toufaL.slot).A = 0;
        skeletonRenderer.skeleton.FindSlot(toufaR.slot).A = 0;
        skeletonRenderer.skeleton.FindSlot(eye.slot).A = 0;
        skeletonRenderer.skeleton.FindSlot(tou.slot).A = 0;
    }

    public void SetHeadTo(int index) {
        skeletonRenderer.skeleton.FindSlot(toufaL.slot).A = 0;
        skeletonRenderer.skeleton.FindSlot(toufaR.slot).A = 0;
        skeletonRenderer.skeleton.FindSlot(eye.slot).A = 0;
        skeletonRenderer.skeleton.FindSlot(tou.slot).A = 0;

        // Only the upper bound is checked, so index must not be negative. An out-of-range or null
        // entry leaves the previous head shown while the four slots stay hidden.
        if (index < headSprites.Length && headSprites[index] != null) {
            skeletonRenderer.skeleton.SetAttachment(headSlot, headSprites[index].name);
        }
    }

    [Serializable]
    public class CharacterAttachment {
        [SpineSlot]
        public string slot;
        public Sprite[] sprites;
    }
}
