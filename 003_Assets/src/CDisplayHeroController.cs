/*
 * Shows the hero and gun Spine skeletons in the store preview and swaps the gun skeleton and head
 * attachment. Init reads the equipped gun and head from GameInfo, starts the idle loops, builds
 * the head attachment helper and applies both; Update retries the idle animation until both
 * skeletons exist. Gun and head each keep a current index, the equipped item changed by SetUpGun
 * and SetHeatAttachment, and a try index, previewed by TryGun and TryHead. Reset returns the
 * preview to the equipped pair.
 */
using Spine;
using UnityEngine;

public class CDisplayHeroController : MarsBehaviour
{
    [Header("skeleton animation")]
    public SkeletonAnimation displayHero;
    public SkeletonAnimation displayGun;

    [Header("gun skeleton asset datas")]
    public SkeletonDataAsset[] guns;

    public Sprite[] headSprites;

    public CustomizableAttachment skeletonAttachment;

    public SkeletonRenderer skeletonRenderer;

    /// <summary>
    /// Stays false until PlayAnimation finds both skeletons loaded, and Update calls PlayAnimation
    /// each frame until then.
    /// </summary>
    private bool isPlayAnim;

    private bool isInit;

    private int currentGunIndex;

    private int currentHeadIndex;

    private int tryGunIndex;

    private int tryHeadIndex;

    private Transform myTransform;

    private Vector3 currentPosition;

    /// <summary>
    /// Slot that receives the head attachment. The next four slot names are hidden by setting alpha
    /// to 0 while an attachment is shown.
    /// </summary>
    private string headSlot = "zhuangshitou";

    private string touSlot = "tou";

    private string yanSlot = "images/yan1";

    private string toufaLSlot = "toufa";

    private string toufaRSlot = "toufa2";

    private string characterSkin = "default";

    /// <summary>
    /// Local positions for specific gun indices, chosen in AdjustDisplayPosition. Indices without a
    /// case use otherGunPosition.
    /// </summary>
    private Vector3 pumpkinGunPosition = new Vector3(405f, 8f, 0f);

    private Vector3 rayGunPosition = new Vector3(425f, 8f, 0f);

    private Vector3 fishGunPosition = new Vector3(421f, 8f, 0f);

    private Vector3 bomnbomnGunPosition = new Vector3(428, 8f, 0f);

    private Vector3 otherGunPosition = new Vector3(444.5f, 8f, 0f);

    private void OnEnable()
    {
        isInit = false;
    }

    public void Init()
    {
        myTransform = base.transform;
        currentGunIndex = MarsSingelton<GameInfo>.Instance.GetCurrentGunIndex();
        currentHeadIndex = MarsSingelton<GameInfo>.Instance.HeadIndex;
        tryGunIndex = currentGunIndex;
        tryHeadIndex = currentHeadIndex;
        // The gun draws above the hero, at 6 over 5.
        displayHero.renderer.sortingOrder = 5;
        displayGun.renderer.sortingOrder = 6;
        isPlayAnim = false;
        PlayAnimation();
        skeletonRenderer = displayHero.GetComponent<SkeletonRenderer>();
        // The helper needs the renderer fetched just above, so this order must hold.
        skeletonAttachment = new CustomizableAttachment(headSlot, characterSkin, skeletonRenderer, headSprites);
        InitHeadAttachment();
        EquipOnGun(currentGunIndex);
        isInit = true;
    }

    public void Reset()
    {
        tryGunIndex = currentGunIndex;
        tryHeadIndex = currentHeadIndex;
        InitHeadAttachment();
        EquipOnGun(currentGunIndex);
    }

    private void PlayAnimation()
    {
        if(displayGun.skeleton != null && displayHero.skeleton != null)
        {
            displayHero.state.SetAnimation(0, "idle", true);
            displayGun.state.SetAnimation(0, "idle", true);
            isPlayAnim = true;
        }
    }

    private void Update()
    {
        if(isPlayAnim)
        {
            return;
        }
        PlayAnimation();
    }

    public void TryGun(int index)
    {
        // Skips reloading when the same gun is already previewed.
        if (tryGunIndex == index)
        {
            return;
        }
        tryGunIndex = index;
        EquipOnGun(index);
    }

    public void TryHead(int index)
    {
        if(tryHeadIndex == index)
        {
            return;
        }
        tryHeadIndex = index;
        TryEquipHeadAttack(index);
    }

    /// <summary>
    /// Equips a gun. It sets both indices, reloads the display and has GunManager set up the
    /// weapon, and does nothing if that gun is already equipped.
    /// </summary>
    public void SetUpGun(int index)
    {
        if(currentGunIndex == index)
        {
            return;
        }
        currentGunIndex = index;
        tryGunIndex = index;
        EquipOnGun(index);
        MarsSingelton<GunManager>.Instance.SetUpWeapon(index);
    }

    /// <summary>
    /// Equips head index, or -1 for none as CBagGrid sends, saves it through GameCenter and applies
    /// the head again.
    /// </summary>
    public void SetHeatAttachment(int index)
    {
        if(currentHeadIndex == index)
        {
            return;
        }
        currentHeadIndex = index;
        tryHeadIndex = index;
        MarsSingelton<GameCenter>.Instance.SetHeadTo(index);
        InitHeadAttachment();
    }

    /// <summary>
    /// Hides the base head, hair and eye slots by zeroing their alpha, then puts the attachment for
    /// _index into the head slot.
    /// </summary>
    public void TryEquipHeadAttack(int _index)
    {
        skeletonRenderer.skeleton.FindSlot(touSlot).A = 0;
        skeletonRenderer.skeleton.FindSlot(toufaLSlot).A = 0;
        skeletonRenderer.skeleton.FindSlot(toufaRSlot).A = 0;
        skeletonRenderer.skeleton.FindSlot(yanSlot).A = 0;
        skeletonAttachment.SetAttachmentToSlot(_index);
    }

    /// <summary>
    /// Branches on currentHeadIndex, while index only picks the attachment. At -1 every slot
    /// returns to its setup pose, which brings the base head parts back.
    /// </summary>
    public void EquipHeadAttach(int index)
    {
        if(currentHeadIndex != -1)
        {
            skeletonRenderer.skeleton.FindSlot(touSlot).A = 0;
            skeletonRenderer.skeleton.FindSlot(toufaLSlot).A = 0;
            skeletonRenderer.skeleton.FindSlot(toufaRSlot).A = 0;
            skeletonRenderer.skeleton.FindSlot(yanSlot).A = 0;
            skeletonAttachment.SetAttachmentToSlot(index);   
        }
        else
        {
            skeletonRenderer.skeleton.SetSlotsToSetupPose();
        }
    }

    public void InitHeadAttachment()
    {
        EquipHeadAttach(currentHeadIndex);
    }
    
    private void ChangeHeadTo(int index)
    {
    }

    /// <summary>
    /// Moves the display for the gun first. When guns has an asset at index, it swaps displayGun's
    /// data, resets it, reapplies sorting order 6 and restarts idle. An index at or beyond
    /// guns.Length only moves the display.
    /// </summary>
    private void EquipOnGun(int index)
    {
        AdjustDisplayPosition(index);
        if(index < guns.Length)
        {
            displayGun.skeletonDataAsset = guns[index];
            displayGun.Reset();
            displayGun.renderer.sortingOrder = 6;
            PlayAnimation();
        }
    }

    /// <summary>
    /// For example, index 3 gives (425, 8, 0), and index 5 has no case, so it gets (444.5, 8, 0).
    /// </summary>
    private void AdjustDisplayPosition(int index)
    {
        currentPosition = otherGunPosition;
        switch (index)
        {
            case 3:
                currentPosition = rayGunPosition;
                break;
            case 6:
                currentPosition = bomnbomnGunPosition;
                break;
            case 8:
                currentPosition = fishGunPosition;
                break;
            case 9:
                currentPosition = pumpkinGunPosition;
                break;
        }
        myTransform.localPosition = currentPosition;
    }
}
