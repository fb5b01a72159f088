/*
 * Runs the card-package shop tab, from showing three packages and their prices through payment,
 * the opening animation, revealing three prize cards one at a time, granting their rewards and
 * resetting for another round. Init sets up the prices and slides the three packages in. A click
 * goes through GetOnePackage, which waits for the store's purchase result in GetOnePackageSucceed;
 * Init(int) instead opens one package directly. Both start a chain of delayed calls through
 * C_Invoke from OpenPackage to CardRightOut. SpawnGreyCard and SpawnOneCard then build one card
 * per call, and UIManager's card-finish event drives CardScratchFinished and MoveInNextCard until
 * the third card runs EndCardTab and ResetTab. UIManager.isScratchingCard is set while a package
 * is being opened and cleared at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class CTabCard : CTab
{
    /// <summary>
    /// Inspector entry that pairs an item ID with the icon prefab to copy for it; GetIconByCardInfo
    /// returns the first entry whose itemID matches.
    /// </summary>
    [Serializable]
    public class ItemInfos
    {
        public int itemID;
        public Transform iconTrans;
    }

    /// <summary>
    /// Runtime record for one revealed card: its spawned card object, the icon copied onto it, its
    /// components, and the level and rarity read from DataManager.
    /// </summary>
    public class ItemCard
    {
        public Transform itemTrans;
        public Transform iconTrans;
        public CardBehaviour cardBehaviour;
        public CardItem card;
        public int currentLevel;
        public int itemRarity;
        /// <summary>
        /// Both values start at zero, so types without a case here, such as 0 and 1, keep level 0
        /// and rarity 0. Type 2 sets only rarity, type 3 reads a pet level and rarity, and type 4
        /// reads a gun level and rarity.
        /// </summary>
        public void SetLevelRarity(int theCardInfo, int theCardType)
        {
            Debug.Log("the card info is " + theCardInfo + " the card type is " + theCardType);
            currentLevel = 0;
            itemRarity = 0;
            switch (theCardType)
            {
                case 2:
                    
                    itemRarity = MarsSingelton<DataManager>.Instance.GetHeadRarity(theCardInfo);
                    break;
                case 3:
                    // The pet level lookup takes the ID minus 1001 while the rarity lookup takes
                    // the full ID; for example, card info 1003 reads pet level index 2 and pet
                    // rarity 1003.
                    currentLevel = MarsSingelton<DataManager>.Instance.GetRolePetLevel(theCardInfo - 1001);
                    itemRarity = MarsSingelton<DataManager>.Instance.GetPetRarity(theCardInfo);
                    break;
                case 4:
                    currentLevel = MarsSingelton<DataManager>.Instance.GetRoleGunLevel(theCardInfo);
                    itemRarity = MarsSingelton<DataManager>.Instance.GetGunRarity(theCardInfo);
                    break;
            }
            Debug.Log("the item level is " + currentLevel + " the itemrarity is " + itemRarity);
        }
    }

    /// <summary>
    /// Scene anchors used as tween targets; the package slots are also spawn points, with each
    /// package spawned 3 units to the left of its slot.
    /// </summary>
    [Header("positions")]
    public Transform positionPackageLeft;

    public Transform positionPackageMiddle;

    public Transform positionPackageRight;

    public Transform positionPackageSelected;

    public Transform positionCardLeft;

    public Transform positionCardMiddle;

    public Transform positionCardRight;

    public Transform positionCardGreyLeft;

    public Transform positionCardGreyMiddle;

    public Transform positionCardGreyRight;

    [Header("item infos")]
    public List<ItemInfos> itemInfos = new List<ItemInfos>();

    public Transform positionCardGreyMLeft;

    public Transform positionCardGreyMRight;

    [Header("CardLight")]
    public TweenAlpha[] cardLightAlpha;

    [Header("packages")]
    public Transform packagePink;

    public Transform packageGreen;

    public Transform packageBlack;

    /// <summary>
    /// Live copies of the package prefabs; the code checks them for null before destroying them,
    /// and Exit sets them back to null.
    /// </summary>
    private Transform thePackagePink;

    private Transform thePackageGreen;

    private Transform thePackageBlack;

    [Header("cards")]
    public CardAnimation greyCardLeft_3D;

    public CardAnimation greyCardMiddle_3D;

    public CardAnimation greyCardRight_3D;

    public Transform greyCard;

    public Transform mGreyCard;

    public Transform greenCard;

    public Transform pinkCard;

    public Transform blackCard;

    [Header("costs")]
    public Transform costLeft;

    public Transform costMiddle;

    public Transform costRight;

    public CUINumber[] numHolyY;

    public CUINumber[] numHolyN;

    public CUINumber[] numGemY;

    public CUINumber[] numGemN;

    public Transform panelOver;

    /// <summary>
    /// Grey card most recently made by SpawnGreyCard; SpawnOneCard uses it as the reference frame
    /// for placing the prize card.
    /// </summary>
    private Transform currentGreyCard;

    /// <summary>
    /// Every grey card spawned in this round, so DestroyGreyCards can remove them all at the end or
    /// on Exit.
    /// </summary>
    private List<Transform> greyCardList = new List<Transform>();

    private Transform currentCard;

    /// <summary>
    /// Offset applied in the grey card's local space before the prize card is moved under this tab.
    /// </summary>
    private Vector3 cardLocalPosition = new Vector3(-7f, -7f, 0f);

    private TweenPosition tweenPackageGreen;

    private TweenPosition tweenPackagePink;

    private TweenPosition tweenPackageBlack;

    /// <summary>
    /// Set once a paid package starts opening; while it is true, GetOnePackage ignores further
    /// clicks. Init clears it for the next round.
    /// </summary>
    private bool isSelectOnePackage;

    /// <summary>
    /// 0 picks the green package, 1 the pink and 2 the black, in every switch on this value.
    /// </summary>
    private int selectPackageIndex;

    private ItemCard currentItemCard;

    /// <summary>
    /// Cards spawned so far in this round; MoveInNextCard uses its count to choose where the card
    /// that was just scratched goes.
    /// </summary>
    private List<ItemCard> cardList;

    /// <summary>
    /// Index into DataManager's card color, info and type arrays for the next card to spawn; it
    /// goes up by one for each spawned card.
    /// </summary>
    private int currentSpawnIndex;

    /// <summary>
    /// The card spawned most recently. CardScratchFinished and MoveInNextCard act on it, so only
    /// one card can be in the scratching step at a time.
    /// </summary>
    private ItemCard theItemCard;

    /// <summary>
    /// Package price stored between the confirm request and the purchase callback, which checks it
    /// against the balances and charges it.
    /// </summary>
    private int theHolyCount;

    private int theGemCount;

    private AudioClip sfx_packagein;

    private AudioClip sfx_packageopen;

    private AudioClip sfx_screchcardend;

    private AudioClip sfx_cardin;

    /// <summary>
    /// Package button that was clicked; on a failed purchase its light effect is shown again and
    /// the reference is cleared.
    /// </summary>
    private CBtnPackage curBtnPackage;

    /// <summary>
    /// Also runs from ResetTab at the end of each round, so it clears the selection, makes a new
    /// card list and rebuilds the prices and packages. Each sound clip is loaded only while it is
    /// still null, so later rounds reuse the loaded clips.
    /// </summary>
    public override void Init()
    {
        base.Init();
        isSelectOnePackage = false;
        cardList = new List<ItemCard>();
        if (sfx_packagein == null)
        {
            sfx_packagein = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Card_PackageIn");
        }
        if (sfx_packageopen == null)
        {
            sfx_packageopen = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Card_PackageOpen");
        }
        if (sfx_screchcardend == null)
        {
            sfx_screchcardend = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Card_ScratchCardEnd");
        }
        if (sfx_cardin == null)
        {
            sfx_cardin = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Card_In");
        }
        InitCost();
        InitPackages();
    }

    /// <summary>
    /// Each package spawns 3 units left of its slot and slides in over 0.5 s, with delays of 0, 0.2
    /// and 0.4 s. The two later sound calls pass 0.2 and 0.4, the same values as the tween delays.
    /// </summary>
    private void InitPackages()
    {
        thePackageGreen = Instantiate(packageGreen, positionPackageLeft.position + Vector3.left * 3f, Quaternion.identity) as Transform;
        thePackageGreen.parent = panelOver;
        thePackageGreen.localScale = new Vector3(1, 1, 1);
        iTween.MoveTo(thePackageGreen.gameObject, iTween.Hash(new object[6] { "position", positionPackageLeft, "easeType", "easeInQuad", "time", 0.5f }));
        thePackagePink = Instantiate(packagePink, positionPackageMiddle.position + Vector3.left * 3f, Quaternion.identity) as Transform;
        thePackagePink.parent = panelOver;
        thePackagePink.localScale = new Vector3(1, 1, 1);
        iTween.MoveTo(thePackagePink.gameObject, iTween.Hash(new object[8] { "position", positionPackageMiddle, "easeType", "easeInQuad", "delay", 0.2f, "time", 0.5f }));
        thePackageBlack = Instantiate(packageBlack, positionPackageRight.position + Vector3.left * 3f, Quaternion.identity) as Transform;
        thePackageBlack.parent = panelOver;
        thePackageBlack.localScale = new Vector3(1, 1, 1);
        iTween.MoveTo(thePackageBlack.gameObject, iTween.Hash(new object[8] { "position", positionPackageRight, "easeType", "easeInQuad", "delay", 0.4f, "time", 0.5f }));
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_packagein);
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_packagein, 0.2f, true);
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_packagein, 0.4f, true);
    }

    /// <summary>
    /// Opens one package without the purchase flow. selectPackageIndex must be set before
    /// InitPackage, because InitPackage passes it to DataManager.InitOnePackage.
    /// </summary>
    public void Init(int packageIndex)
    {
        selectPackageIndex = packageIndex;
        InitPackage(packageIndex);
        C_Invoke(OpenPackage, 1f);
    }

    /// <summary>
    /// Creates only the chosen package and slides it to the middle slot. Its collider is turned off
    /// so it cannot be clicked as a purchase. Then the prices are hidden and DataManager prepares
    /// this package's cards.
    /// </summary>
    private void InitPackage(int _packageIndex)
    {
        myTransform = base.transform;
        MarsSingelton<UIManager>.Instance.isScratchingCard = true;
        switch (_packageIndex)
        {
            case 0:
                thePackageGreen = Instantiate(packageGreen, positionPackageLeft.position + Vector3.left * 3f, Quaternion.identity) as Transform;
                thePackageGreen.parent = panelOver;
                thePackageGreen.localScale = new Vector3(1, 1, 1);
                iTween.MoveTo(thePackageGreen.gameObject, iTween.Hash(new object[6] { "position", positionPackageMiddle, "easeType", "easeInQuad", "time", 0.5f }));
                thePackageGreen.collider.enabled = false;
                break;
            case 1:
                thePackagePink = Instantiate(packagePink, positionPackageMiddle.position + Vector3.left * 3f, Quaternion.identity) as Transform;
                thePackagePink.parent = panelOver;
                thePackagePink.localScale = new Vector3(1, 1, 1);
                iTween.MoveTo(thePackagePink.gameObject, iTween.Hash(new object[8] { "position", positionPackageMiddle, "easeType", "easeInQuad", "delay", 0.2f, "time", 0.5f }));
                thePackagePink.collider.enabled = false;
                break;
            case 2:
                thePackageBlack = Instantiate(packageBlack, positionPackageRight.position + Vector3.left * 3f, Quaternion.identity) as Transform;
                thePackageBlack.parent = panelOver;
                thePackageBlack.localScale = new Vector3(1, 1, 1);
                iTween.MoveTo(thePackageBlack.gameObject, iTween.Hash(new object[8] { "position", positionPackageMiddle, "easeType", "easeInQuad", "delay", 0.4f, "time", 0.5f }));
                thePackageBlack.collider.enabled = false;
                break;
        }
        if (sfx_packagein == null)
        {
            sfx_packagein = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Card_PackageIn");
        }
        if (sfx_packageopen == null)
        {
            sfx_packageopen = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Card_PackageOpen");
        }
        if (sfx_screchcardend == null)
        {
            sfx_screchcardend = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Card_ScratchCardEnd");
        }
        if (sfx_cardin == null)
        {
            sfx_cardin = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Card_In");
        }
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_packagein);
        costLeft.gameObject.SetActive(false);
        costMiddle.gameObject.SetActive(false);
        costRight.gameObject.SetActive(false);
        MarsSingelton<DataManager>.Instance.InitOnePackage(selectPackageIndex);
        MarsSingelton<DataManager>.Instance.GetCardInfos();
        currentSpawnIndex = 0;
        cardList = new List<ItemCard>();
    }

    /// <summary>
    /// Resets all four groups of number displays, then draws each package's prices in exactly one
    /// of them. A price above the player's GameRecord balance goes to the N display and any other
    /// price to the Y display; for example, a price of 50 with a balance of 30 is drawn in
    /// numHolyN.
    /// </summary>
    private void InitCost()
    {
        costLeft.gameObject.SetActive(true);
        costMiddle.gameObject.SetActive(true);
        costRight.gameObject.SetActive(true);
        for (int k = 0; k < 3; k++)
        {
            numHolyY[k].Reset();
        }
        for (int l = 0; l < 3; l++)
        {
            numHolyN[l].Reset();
        }
        for (int m = 0; m < 3; m++)
        {
            numGemY[m].Reset();
        }
        for (int n = 0; n < 3; n++)
        {
            numGemN[n].Reset();
        }
        for (int i = 0; i < 3; i++)
        {
            if (MarsSingelton<DataManager>.Instance.GetPackageHolyCount(i) > MarsSingelton<GameRecord>.Instance.HolyCount)
            {
                numHolyN[i].DrawUINumber(MarsSingelton<DataManager>.Instance.GetPackageHolyCount(i));
            }
            else
            {
                numHolyY[i].DrawUINumber(MarsSingelton<DataManager>.Instance.GetPackageHolyCount(i));
            }
            if (MarsSingelton<DataManager>.Instance.GetPackageGemCount(i) > MarsSingelton<GameRecord>.Instance.GemCount)
            {
                numGemN[i].DrawUINumber(MarsSingelton<DataManager>.Instance.GetPackageGemCount(i));
            }
            else
            {
                numGemY[i].DrawUINumber(MarsSingelton<DataManager>.Instance.GetPackageGemCount(i));
            }
        }
    }

    /// <summary>
    /// Does nothing once a package is opening. Otherwise it stores the price and the button, opens
    /// the store's confirm menu and subscribes to the purchase result; the handler removes itself
    /// after one result.
    /// </summary>
    public void GetOnePackage(int packageIndex, CBtnPackage thePackage)
    {
        if (!isSelectOnePackage)
        {
            theHolyCount = MarsSingelton<DataManager>.Instance.GetPackageHolyCount(packageIndex);
            theGemCount = MarsSingelton<DataManager>.Instance.GetPackageGemCount(packageIndex);
            curBtnPackage = thePackage;
            selectPackageIndex = packageIndex;
            Debug.Log(theHolyCount + " =====");
            MarsSingelton<UIManager>.Instance.storeController.OpenReconfirmMenuSingle(theHolyCount, theGemCount);
            MarsSingelton<UIManager>.Instance.storeController.purchaseInstance.PurchaseSucceedEvent += GetOnePackageSucceed;
        }
    }

    /// <summary>
    /// Charges and opens the package only if the purchase succeeded and both balances cover the
    /// stored price. If a balance is short, it opens the purchase menu and leaves
    /// isSelectOnePackage false, so the player can click again.
    /// </summary>
    public void GetOnePackageSucceed(bool isSucceed)
    {
        if (isSucceed)
        {
            if (MarsSingelton<DataManager>.Instance.RoleGemCount < theGemCount || MarsSingelton<DataManager>.Instance.RoleHolyCount < theHolyCount)
            {
                MarsSingelton<UIManager>.Instance.OpenPurchaseMenu();
            }
            else
            {
                // The card data is prepared, the spawn index reset and the card list emptied
                // before the animation starts, so SpawnOneCard reads this package's cards from
                // index 0.
                MarsSingelton<UIManager>.Instance.isScratchingCard = true;
                MarsSingelton<UIManager>.Instance.storeController.ExcutePurchase(theHolyCount, theGemCount);
                Debug.Log("purchade package succeed");
                costLeft.gameObject.SetActive(false);
                costMiddle.gameObject.SetActive(false);
                costRight.gameObject.SetActive(false);
                MarsSingelton<DataManager>.Instance.InitOnePackage(selectPackageIndex);
                MarsSingelton<DataManager>.Instance.GetCardInfos();
                currentSpawnIndex = 0;
                cardList.Clear();
                // The two packages that were not chosen drop 4 units, the second 0.3 s later. The
                // chosen one moves to the selected slot after 0.8 s, before OpenPackage runs at
                // 1.2 s.
                switch (selectPackageIndex)
                {
                    case 0:
                        iTween.MoveBy(thePackagePink.gameObject, iTween.Hash(new object[8] { "y", -4, "easeType", "easeInCubic", "loopType", "none", "time", 0.5f }));
                        iTween.MoveBy(thePackageBlack.gameObject, iTween.Hash(new object[10] { "y", -4, "easeType", "easeInCubic", "loopType", "none", "delay", 0.3f, "time", 0.5f }));
                        iTween.MoveTo(thePackageGreen.gameObject, iTween.Hash(new object[10] { "position", positionPackageSelected, "easeType", "easeInQuad", "loopType", "none", "delay", 0.8f, "time", 0.3f }));
                        break;
                    case 1:
                        iTween.MoveBy(thePackageGreen.gameObject, iTween.Hash(new object[8] { "y", -4, "easeType", "easeInCubic", "loopType", "none", "time", 0.5f }));
                        iTween.MoveBy(thePackageBlack.gameObject, iTween.Hash(new object[10] { "y", -4, "easeType", "easeInCubic", "loopType", "none", "delay", 0.3f, "time", 0.5f }));
                        iTween.MoveTo(thePackagePink.gameObject, iTween.Hash(new object[10] { "position", positionPackageSelected, "easeType", "easeInQuad", "loopType", "none", "delay", 0.8f, "time", 0.2f }));
                        break;
                    case 2:
                        iTween.MoveBy(thePackageGreen.gameObject, iTween.Hash(new object[8] { "y", -4, "easeType", "easeInCubic", "loopType", "none", "time", 0.5f }));
                        iTween.MoveBy(thePackagePink.gameObject, iTween.Hash(new object[10] { "y", -4, "easeType", "easeInCubic", "loopType", "none", "delay", 0.3f, "time", 0.5f }));
                        iTween.MoveTo(thePackageBlack.gameObject, iTween.Hash(new object[10] { "position", positionPackageSelected, "easeType", "easeInQuad", "loopType", "none", "delay", 0.8f, "time", 0.3f }));
                        break;
                }
                C_Invoke(OpenPackage, 1.2f);
                isSelectOnePackage = true;
            }
        }
        else
        {
            // On failure, the clicked button gets its light effect back.
            curBtnPackage.ShowFxLight();
            curBtnPackage = null;
        }
        // Unsubscribes on every result, so a later purchase does not call this handler again.
        MarsSingelton<UIManager>.Instance.storeController.purchaseInstance.PurchaseSucceedEvent -= GetOnePackageSucceed;
    }

    /// <summary>
    /// Plays the open animation on the chosen package and starts the grey-card chain: left comes in
    /// at 1.2 s, middle 0.5 s later, right 0.5 s after that, then left goes out 1.2 s later and
    /// right 0.5 s after that.
    /// </summary>
    private void OpenPackage()
    {
        switch (selectPackageIndex)
        {
            case 0:
                thePackageGreen.GetComponent<Animator>().Play("AnimationOpen");
                break;
            case 1:
                thePackagePink.GetComponent<Animator>().Play("AnimationOpen");
                break;
            case 2:
                thePackageBlack.GetComponent<Animator>().Play("AnimationOpen");
                break;
        }
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_packageopen);
        C_Invoke(CardLeftIn, 1.2f);
    }

    /// <summary>
    /// All package copies are destroyed here, including the opened one, before the first grey card
    /// comes in.
    /// </summary>
    private void CardLeftIn()
    {
        if (thePackagePink != null)
        {
            Destroy(thePackagePink.gameObject);
        }
        if (thePackageBlack != null)
        {
            Destroy(thePackageBlack.gameObject);
        }
        if (thePackageGreen != null)
        {
            Destroy(thePackageGreen.gameObject);
        }
        greyCardLeft_3D.CardAnimIn();
        C_Invoke(CardMiddleIn, 0.5f);
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_cardin);
    }

    private void CardMiddleIn()
    {
        greyCardMiddle_3D.CardAnimIn();
        C_Invoke(CardRightIn, 0.5f);
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_cardin);
    }

    private void CardRightIn()
    {
        greyCardRight_3D.CardAnimIn();
        C_Invoke(CardLeftOut, 1.2f);
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_cardin);
    }

    private void CardLeftOut()
    {
        greyCardLeft_3D.CardAnimOut();
        C_Invoke(CardRightOut, 0.5f);
    }

    /// <summary>
    /// Ends the timed chain. SpawnGreyCard is public, and nothing in this class schedules it.
    /// </summary>
    private void CardRightOut()
    {
        greyCardRight_3D.CardAnimOut();
    }

    /// <summary>
    /// Spawns a grey card at the middle grey slot, records it for cleanup and immediately builds
    /// the prize card for it.
    /// </summary>
    public void SpawnGreyCard()
    {
        currentGreyCard = (Instantiate(greyCard, positionCardGreyMiddle.position, Quaternion.identity) as Transform);
        Debug.Log(currentGreyCard.name);
        currentGreyCard.parent = myTransform;
        currentGreyCard.localScale = new Vector3(1, 1, 1);
        greyCardList.Add(currentGreyCard);
        SpawnOneCard();
    }

    /// <summary>
    /// Builds the card at currentSpawnIndex: its prefab comes from the card color, and card info
    /// and type decide the reward and the display.
    /// </summary>
    private void SpawnOneCard()
    {
        theItemCard = new ItemCard();
        switch (MarsSingelton<DataManager>.Instance.GetCardColor()[currentSpawnIndex])
        {
            case 0:
                Debug.Log("green card");
                theItemCard.itemTrans = Instantiate(greenCard, Vector3.zero,Quaternion.identity) as Transform;
                break;
            case 1:
                Debug.Log("pink card");
                theItemCard.itemTrans = Instantiate(pinkCard, Vector3.zero, Quaternion.identity) as Transform;
                break;
            case 2:
                Debug.Log("black card");
                theItemCard.itemTrans = Instantiate(blackCard, Vector3.zero, Quaternion.identity) as Transform;
                break;
        }
        // The card is placed under the grey card so the offset is applied in the grey card's
        // space, then moved under this tab; changing Transform.parent keeps the world position, so
        // the card stays where it was placed.
        theItemCard.itemTrans.parent = currentGreyCard;
        theItemCard.itemTrans.localScale = Vector3.one;
        theItemCard.itemTrans.localPosition = cardLocalPosition;
        theItemCard.itemTrans.parent = myTransform;
        theItemCard.card = theItemCard.itemTrans.GetComponent<CardItem>();
        theItemCard.cardBehaviour = theItemCard.itemTrans.GetComponent<CardBehaviour>();
        int cardInfo = MarsSingelton<DataManager>.Instance.GetCardInfos()[currentSpawnIndex];
        int cardType = MarsSingelton<DataManager>.Instance.GetCardTypes()[currentSpawnIndex];
        theItemCard.SetLevelRarity(cardInfo, cardType);
        // Type 0 adds to the holy count and type 1 to the gem count, using the card info as the
        // amount. Both show that amount with the icon listed under ID 500 or 501.
        if (cardType == 0)
        {
            MarsSingelton<UIManager>.Instance.storeController.AddHolyCount(cardInfo);
            Transform transform = GetIconByCardInfo(500);
            theItemCard.iconTrans = Instantiate(transform, Vector3.zero, Quaternion.identity) as Transform;
            theItemCard.iconTrans.parent = theItemCard.card.GetIconPoint();
            theItemCard.iconTrans.localPosition = Vector3.zero;
            theItemCard.iconTrans.localScale = Vector3.one;
            theItemCard.card.numDisplay.gameObject.SetActive(true);
            theItemCard.card.ShowNum(cardInfo);
        }
        else if (cardType == 1)
        {
            MarsSingelton<UIManager>.Instance.storeController.AddGemCount(cardInfo);
            Transform transform = GetIconByCardInfo(501);
            theItemCard.iconTrans = Instantiate(transform, Vector3.zero, Quaternion.identity) as Transform;
            theItemCard.iconTrans.parent = theItemCard.card.GetIconPoint();
            theItemCard.iconTrans.localPosition = Vector3.zero;
            theItemCard.iconTrans.localScale = Vector3.one;
            theItemCard.card.numDisplay.gameObject.SetActive(true);
            theItemCard.card.ShowNum(cardInfo);
        }
        else
        {
            // Any other type is an item: it is added to GameInfo, its icon is found by the card
            // info, its rarity is shown as stars, and the new-item bag icon is queued for when the
            // card is finished.
            MarsSingelton<GameInfo>.Instance.AddNewObj(cardInfo);
            Transform transform = GetIconByCardInfo(cardInfo);
            theItemCard.iconTrans = Instantiate(transform, Vector3.zero, Quaternion.identity) as Transform;
            theItemCard.iconTrans.parent = theItemCard.card.GetIconPoint();
            theItemCard.iconTrans.localPosition = Vector3.zero;
            theItemCard.iconTrans.localScale = Vector3.one;
            theItemCard.card.starDisplay.gameObject.SetActive(true);
            theItemCard.card.ShowStar(theItemCard.itemRarity);
            MarsSingelton<UIManager>.Instance.RegisterCardFinishEvent(ShowNewIcon);
            // Random.Range with integer arguments excludes the upper bound, so time is 1 or 2.
            int time = UnityEngine.Random.Range(1, 3);
            // Info below 1000 is a gun; from 1000 to 1099 it is a pet at index info minus 1001.
            // Either one is marked as leased for time, with the date shown, only when its current
            // level is 0. Info of 1100 or more gets no lease.
            switch (cardInfo < 1000)
            {
                case true:
                    if (MarsSingelton<DataManager>.Instance.GetRoleGunLevel(cardInfo) == 0)
                    {
                        theItemCard.card.ShowDate(time);
                        MarsSingelton<DataManager>.Instance.SetRoleGunIsLeased(cardInfo, true, time);
                    }
                    break;
                case false:
                    if (cardInfo < 1100)
                    {
                        if (MarsSingelton<DataManager>.Instance.GetRolePetLevel(cardInfo - 1001) == 0)
                        {
                            theItemCard.card.ShowDate(time);
                            MarsSingelton<DataManager>.Instance.SetRolePetIsLeased(cardInfo - 1001, true, time);
                        }
                    }
                    break;
            }
        }
        Debug.Log(" Spawn One Card");
        cardList.Add(theItemCard);
        currentSpawnIndex++;
        // Registered after each spawn and removed inside the handler, so each card-finish event
        // handles only the card just spawned.
        MarsSingelton<UIManager>.Instance.RegisterCardFinishEvent(CardScratchFinished);
    }

    /// <summary>
    /// Plays the end sound and the light on the current card, and moves the next step along after
    /// 0.3 s. The role info display is refreshed only while the card's CardItem still exists, since
    /// Unity objects convert to false once destroyed.
    /// </summary>
    private void CardScratchFinished()
    {
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_screchcardend);
        theItemCard.cardBehaviour.PlayLight();
        C_Invoke(MoveInNextCard, 0.3f);
        MarsSingelton<UIManager>.Instance.RemoveCardFinishEvent(CardScratchFinished);
        if ((bool)theItemCard.card)
        {
            MarsSingelton<UIManager>.Instance.storeController.UpdateRoleInfoDisplay();
        }
    }

    /// <summary>
    /// Registered only for item cards; it shows the bag's new-item icon once and then unsubscribes.
    /// </summary>
    private void ShowNewIcon()
    {
        MarsSingelton<UIManager>.Instance.ShowNewIconBag();
        MarsSingelton<UIManager>.Instance.RemoveCardFinishEvent(ShowNewIcon);
    }

    /// <summary>
    /// The list count tells which card was just finished: the first goes to the left grey slot and
    /// the second to the right, each with its grey card's second entry animation. After the third,
    /// the scratching flag is cleared and the round ends.
    /// </summary>
    private void MoveInNextCard()
    {
        if (cardList.Count == 1)
        {
            iTween.MoveTo(theItemCard.itemTrans.gameObject, iTween.Hash(new object[8] { "position", positionCardGreyLeft, "easeType", "easeInQuad", "loopType", "none", "time", 0.2f }));
            greyCardLeft_3D.CardAnimInB();
        }
        else if (cardList.Count == 2)
        {
            iTween.MoveTo(theItemCard.itemTrans.gameObject, iTween.Hash(new object[8] { "position", positionCardGreyRight, "easeType", "easeInQuad", "loopType", "none", "time", 0.2f }));
            greyCardRight_3D.CardAnimInB();
        }
        else if (cardList.Count == 3)
        {
            MarsSingelton<UIManager>.Instance.isScratchingCard = false;
            StartCoroutine(EndCardTab());
        }
    }

    /// <summary>
    /// After 0.5 s it restarts every card light fade and tells all three cards to destroy
    /// themselves. After another second it clears the list and the grey cards, then rebuilds the
    /// tab.
    /// </summary>
    private IEnumerator EndCardTab()
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < cardLightAlpha.Length; i++)
        {
            cardLightAlpha[i].ResetToBeginning();
            cardLightAlpha[i].PlayForward();
        }
        // Uses indices 0 to 2, so it expects exactly three spawned cards.
        cardList[0].cardBehaviour.DestroySelf();
        cardList[2].cardBehaviour.DestroySelf();
        cardList[1].cardBehaviour.DestroySelf();
        yield return new WaitForSeconds(1f);
        cardList.Clear();
        DestroyGreyCards();
        ResetTab();
    }

    private void DestroyGreyCards()
    {
        for (int i = 0; i < greyCardList.Count; i++)
        {
            if (greyCardList[i] != null)
            {
                Destroy(greyCardList[i].gameObject);
            }
        }
        greyCardList.Clear();
    }

    /// <summary>
    /// Linear search over itemInfos. It returns null when no entry has the ID, and the callers then
    /// pass that null to Instantiate.
    /// </summary>
    private Transform GetIconByCardInfo(int theID)
    {
        Transform transform = null;
        for (int i = 0; i < itemInfos.Count; i++)
        {
            if (itemInfos[i].itemID == theID)
            {
                transform = itemInfos[i].iconTrans;
                break;
            }
        }
        return transform;
    }

    public Transform FindIconByID(int _ID)
    {
        return GetIconByCardInfo(_ID);
    }

    /// <summary>
    /// Runs Init again, which brings the three packages back, and clears the scratching flag.
    /// </summary>
    private void ResetTab()
    {
        Init();
        MarsSingelton<UIManager>.Instance.isScratchingCard = false;
    }

    /// <summary>
    /// Only clears the scratching flag.
    /// </summary>
    public override void Reset()
    {
        MarsSingelton<UIManager>.Instance.isScratchingCard = false;
    }

    /// <summary>
    /// Tears down everything a round may have left: price displays, package copies, each card's
    /// icon and card object, and the grey cards. Packages are set to null so later null checks skip
    /// them.
    /// </summary>
    public override void Exit()
    {
        costLeft.gameObject.SetActive(false);
        costMiddle.gameObject.SetActive(false);
        costRight.gameObject.SetActive(false);
        if (thePackagePink != null)
        {
            Destroy(thePackagePink.gameObject);
            thePackagePink = null;
        }
        if (thePackageGreen != null)
        {
            Destroy(thePackageGreen.gameObject);
            thePackageGreen = null;
        }
        if (thePackageBlack != null)
        {
            Destroy(thePackageBlack.gameObject);
            thePackageBlack = null;
        }
        if (cardList.Count > 0)
        {
            for (int i = 0; i < cardList.Count; i++)
            {
                if (cardList[i].iconTrans != null)
                {
                    Destroy(cardList[i].iconTrans.gameObject);
                }
                if (cardList[i].itemTrans != null)
                {
                    Destroy(cardList[i].itemTrans.gameObject);
                }
            }
            cardList.Clear();
        }
        currentCard = null;
        DestroyGreyCards();
        currentGreyCard = null;
        base.Exit();
    }
}
