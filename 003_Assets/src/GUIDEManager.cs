/*
 * Runs the tutorial overlay. A guide step may reparent a highlighted item under guideParent, put
 * it on layer 25, raise its Spine sorting orders by 402, swap to the guide camera and place an
 * arrow and text; ResetGuide undoes these. The first-game card guide is a separate chain: a
 * package tweens in, a click opens it, three cards animate in, each OnSpawnCard spawns a grey and
 * a coloured card, and each scratch finish moves on until EndCardGuide clears up, saves the card
 * flag and raises OnCardGuideEnd. Only one target and one old parent are remembered, so each
 * targeted switch should be followed by ResetGuide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets._Scripts.GameBase.Guide;

public class GUIDEManager : MarsSingelton<GUIDEManager>
{

    public delegate void OnCardGuideDelegate();
    /// <summary>
    /// Raised near the end of EndCardGuide, after ResetGuide and the card flag save. When null,
    /// nothing is called.
    /// </summary>
    public OnCardGuideDelegate OnCardGuideEnd;


    #region Field
    /// <summary>
    /// Set true by every SwitchToGuide overload and by BeginFirstGameGuide. Only ResetGuide sets it
    /// back to false.
    /// </summary>
    public bool isGuiding = false;

    /// <summary>
    /// The two SwitchToGuide overloads that take a target, and BeginFirstGameGuide, disable this
    /// camera and enable guideCamera. ResetGuide reverses the swap.
    /// </summary>
    public UICamera mainUICamera;
    public UICamera guideCamera;
    public Transform guideParent;
    /// <summary>
    /// Saved by SwitchToGuide so that ResetGuide can put curGuideTrans back under its old parent. A
    /// second targeted switch before a reset overwrites both values.
    /// </summary>
    private Transform previousParent;
    private Transform curGuideTrans;

    public CUILabelItem guideLabel;
    public Transform guideLabelTrans;

    public GameObject guideBG;
    public GameObject arrowUp;
    public GameObject arrowDown;
    public GameObject arrowDownRight;
    public GameObject arrowRight;
    public GameObject arrowRightAdd;

    public GameObject upgradeGuideGo;
    public GameObject equipGuideGo;
    public CGuideButton btnGuideUpgrade1;
    public CGuideButton btnGuideEquip1;
    #endregion


    #region Guide

    #region Card Guide

    /// <summary>
    /// Bundles one spawned coloured card with its icon copy and its components during the card
    /// guide.
    /// </summary>
    public class ItemCard
    {
        public Transform itemTrans;
        public Transform iconTrans;

        public CardBehaviour cardBehaviour;
        public CardItem card;

        public int itemRarity;
    }

    /// <summary>
    /// Coloured cards spawned so far. Its Count of 1, 2 or 3 tells MoveInNextCard where to send the
    /// current card.
    /// </summary>
    private List<ItemCard> cardList = new List<ItemCard>();

    /// <summary>
    /// One grey copy per spawned card, destroyed at the end of EndCardGuide.
    /// </summary>
    private List<Transform> greyCardList = new List<Transform>();

    public GameObject firstGameGo;

    public CCardGuideAnim cardLeft;
    public CCardGuideAnim cardMid;
    public CCardGuideAnim cardRight;

    public CBtnGuidePackage firstPackage;
    public Animator animFirstPackage;

    public Transform pointOriFirstPackage;
    public Transform pointFirstPackage;

    /// <summary>
    /// Index 1 is where every card spawns. The first card then moves to index 0 and the second to
    /// index 2.
    /// </summary>
    public Transform[] cardPoints;

    public Transform tmpCardGery;

    public Transform[] icons;

    public Transform blackCard;
    public Transform pinkCard;
    public Transform greenCard;

    public TweenAlpha[] cardLightAlpha;
    #endregion
    #endregion

    #region Audio

    private AudioClip sfx_packagein;
    private AudioClip sfx_packageopen;
    private AudioClip sfx_cardin;

    private AudioClip sfx_cardLight;

    #endregion

    #region Function
    #region GuideFunction
    #region Change Camera
    /// <summary>
    /// Switch to guide camera to show the Guide Item;Two Arrow Models
    /// </summary>
    /// <param name="_targetTrans">guide item</param>
    /// <param name="_text">guide string</param>
    /// <param name="_textPos">guide string position</param>
    /// <param name="_isShowBG">whether to show BG</param>
    /// <param name="_isUparrow">whether to show up arrow</param>
    public void SwitchToGuide(Transform _targetTrans, string _text, Vector2 _textPos, bool _isShowBG, bool _isUparrow)
    {
        this.isGuiding = true;
        guideParent.gameObject.SetActive(true);

        #region Show BG
        if (_isShowBG)
        {
            guideBG.SetActive(true);
        }
        else
        {
            guideBG.SetActive(false);
        }
        #endregion

        #region Up Or Down Arrow
        if (_isUparrow)
        {
            arrowUp.SetActive(true);
            arrowDown.SetActive(false);
        }
        else
        {
            arrowDown.SetActive(true);
            arrowUp.SetActive(false);
        }
        #endregion


        #region Shuffle In Guide Item
        // A null target still shows the overlay, arrow and text; only the reparenting and layer
        // changes are skipped.
        if (_targetTrans != null)
        {
            // Sorting orders are raised before reparenting. ResetLayer subtracts the same 402, so
            // the two must stay paired or Spine orders drift.
            SetLayer(_targetTrans);

            curGuideTrans = _targetTrans;
            previousParent = _targetTrans.parent;
            _targetTrans.parent = guideParent;

            //guide item shuffle in
            _targetTrans.gameObject.SetActive(false);
            // Turning the object off and on again makes its OnEnable logic run once more under its
            // new parent.
            _targetTrans.gameObject.SetActive(true);
            // Sets layer 25 on the item and all its children. ResetGuide later sets layer 9, not
            // whatever layer the item had before.
            NGUITools.SetLayer(_targetTrans.gameObject, 25);
        }
        #endregion

        #region Switch Camera
        // Swapping which UICamera is enabled moves NGUI event handling to the guide camera until
        // ResetGuide runs.
        mainUICamera.enabled = false;
        guideCamera.enabled = true;
        #endregion

        // ShowText assigns the Vector2 as a world position, so z becomes 0.
        ShowText(_text, _textPos);
    }

    /// <summary>
    /// Switch to guide camera to show the Guide Item;One Arrow Models
    /// </summary>
    /// <param name="_targetTrans">Guide Item</param>
    /// <param name="_text">Guide String</param>
    /// <param name="_textPos">Guide String Pos</param>
    /// <param name="_isShowBG">whether to show BG</param>
    public void SwitchToGuide(Transform _targetTrans, string _text, Vector2 _textPos, bool _isShowBG, int _arrowIndex)
    {
        this.isGuiding = true;
        guideParent.gameObject.SetActive(true);

        #region Show BG
        if (_isShowBG)
        {
            guideBG.SetActive(true);
        }
        else
        {
            guideBG.SetActive(false);
        }
        #endregion

        #region Show Arrow
        // An index from 0 to 4 replaces the up/down choice. Any other index leaves every arrow in
        // whatever state it already had.
        ShowArrow(_arrowIndex);
        #endregion


        #region Shuffle In Guide Item
        if (_targetTrans != null)
        {
            SetLayer(_targetTrans);

            curGuideTrans = _targetTrans;
            previousParent = _targetTrans.parent;
            _targetTrans.parent = guideParent;

            //guide item shuffle in
            _targetTrans.gameObject.SetActive(false);
            _targetTrans.gameObject.SetActive(true);
            NGUITools.SetLayer(_targetTrans.gameObject, 25);
        }
        #endregion

        #region Switch Camera
        mainUICamera.enabled = false;
        guideCamera.enabled = true;
        #endregion

        ShowText(_text, _textPos);
    }

    /// <summary>
    /// Show guide text with an up or down arrow and, on wide screens, a guide frame
    /// </summary>
    /// <param name="_text">guide string</param>
    /// <param name="_textPos">guide string position</param>
    /// <param name="_isShowBG">whether to show BG</param>
    /// <param name="_isUparrow">whether to show up arrow</param>
    /// <param name="_guideKuangIndex">guide frame index</param>
    public void SwitchToGuide(string _text, Vector2 _textPos, bool _isShowBG, bool _isUparrow, int _guideKuangIndex)
    {
        // This overload takes no target and leaves both cameras alone. Only the background, arrow,
        // text and an optional frame change.
        this.isGuiding = true;
        guideParent.gameObject.SetActive(true);

        #region Show BG
        if (_isShowBG)
        {
            guideBG.SetActive(true);
        }
        else
        {
            guideBG.SetActive(false);
        }
        #endregion

        #region Up Or Down Arrow
        if (_isUparrow)
        {
            arrowUp.SetActive(true);
            arrowDown.SetActive(false);
        }
        else
        {
            arrowDown.SetActive(true);
            arrowUp.SetActive(false);
        }
        #endregion


        ShowText(_text, _textPos);

        // Example: 1920x1080 gives 1.78 and shows the frame; 1024x768 gives 1.33 and a 3:2 screen
        // gives 1.5, so neither shows it.
        float _aspect = (float)Screen.width / Screen.height;
        if (_aspect > 1.51f)
        {
            // Index 0 wires the frame button to store tab 1 and index 1 to tab 4. Any other index
            // shows no frame.
            switch (_guideKuangIndex)
            {
                case 0:
                    upgradeGuideGo.SetActive(true);
                    btnGuideUpgrade1.OnClickEvent += OpenUpgradeTab;
                    break;
                case 1:
                    equipGuideGo.SetActive(true);
                    btnGuideEquip1.OnClickEvent += OpenBagTab;
                    break;
            }
        }
    }

    private void OpenUpgradeTab()
    {
        MarsSingelton<UIManager>.Instance.storeController.OpenTab(1);
    }

    private void OpenBagTab()
    {
        MarsSingelton<UIManager>.Instance.storeController.OpenTab(4);
    }

    /// <summary>
    /// Add SkeletonRenderer order sorting layer +402
    /// </summary>
    /// <param name="_target"></param>
    private void SetLayer(Transform _target)
    {
        // Only the target and its direct children are checked. Deeper descendants keep their
        // sorting order.
        if (_target.GetComponent<SkeletonRenderer>() != null)
        {
            _target.GetComponent<SkeletonRenderer>().renderer.sortingOrder += 402;
        }
        for (int i = 0, count = _target.childCount; i < count; i++)
        {
            if (_target.GetChild(i).GetComponent<SkeletonRenderer>() != null)
            {
                _target.GetChild(i).GetComponent<SkeletonRenderer>().renderer.sortingOrder += 402;
            }
        }
    }

    /// <summary>
    /// Back to Original Layer
    /// </summary>
    /// <param name="_target"></param>
    private void ResetLayer(Transform _target)
    {
        // Mirrors SetLayer. Applying it to an item that never went through SetLayer lowers its
        // orders by 402.
        if (_target.GetComponent<SkeletonRenderer>() != null)
        {
            _target.GetComponent<SkeletonRenderer>().renderer.sortingOrder -= 402;
        }
        for (int i = 0, count = _target.childCount; i < count; i++)
        {
            if (_target.GetChild(i).GetComponent<SkeletonRenderer>() != null)
            {
                _target.GetChild(i).GetComponent<SkeletonRenderer>().renderer.sortingOrder -= 402;
            }
        }
    }


    /// <summary>
    /// Show Arrow ForWidgets
    /// </summary>
    /// <param name="_arrowIndex"></param>
    private void ShowArrow(int _arrowIndex)
    {
        switch (_arrowIndex)
        {
            case 0:
                //up
                arrowUp.SetActive(true);
                arrowDown.SetActive(false);
                arrowDownRight.SetActive(false);
                arrowRight.SetActive(false);
                arrowRightAdd.SetActive(false);
                break;
            case 1:
                //down
                arrowUp.SetActive(false);
                arrowDown.SetActive(true);
                arrowDownRight.SetActive(false);
                arrowRight.SetActive(false);
                arrowRightAdd.SetActive(false);
                break;
            case 2:
                //down right
                arrowUp.SetActive(false);
                arrowDown.SetActive(false);
                arrowDownRight.SetActive(true);
                arrowRight.SetActive(false);
                arrowRightAdd.SetActive(false);
                break;
            // Index 3 shows arrowRight and index 4 shows arrowRightAdd. Every case also turns the
            // other four arrows off.
            case 3:
                arrowUp.SetActive(false);
                arrowDown.SetActive(false);
                arrowDownRight.SetActive(false);
                arrowRight.SetActive(true);
                arrowRightAdd.SetActive(false);
                break;
            case 4:
                arrowUp.SetActive(false);
                arrowDown.SetActive(false);
                arrowDownRight.SetActive(false);
                arrowRight.SetActive(false);
                arrowRightAdd.SetActive(true);
                break;
        }
    }

    private void HideArrows()
    {
        arrowUp.SetActive(false);
        arrowDown.SetActive(false);
        arrowDownRight.SetActive(false);
        arrowRight.SetActive(false);
        arrowRightAdd.SetActive(false);
    }

    /// <summary>
    /// Back to normal UI Camera
    /// </summary>
    public void ResetGuide()
    {
        // With no current item, only the overlay, cameras, frames, label and arrows are reset.
        isGuiding = false;
        guideParent.gameObject.SetActive(false);

        if (curGuideTrans != null)
        {
            curGuideTrans.parent = previousParent;
            NGUITools.SetLayer(curGuideTrans.gameObject, 9);
            ResetLayer(curGuideTrans);
            // Cleared after restoring, so a second ResetGuide does not subtract 402 again or
            // reparent anything.
            curGuideTrans = null;
        }

        guideCamera.enabled = false;
        mainUICamera.enabled = true;
        upgradeGuideGo.SetActive(false);
        equipGuideGo.SetActive(false);
        guideLabel.HideText();
        HideArrows();
    }


    /// <summary>
    /// Show Guide Text
    /// </summary>
    /// <param name="_text">string</param>
    /// <param name="_pos">position</param>
    private void ShowText(string _text, Vector2 _pos)
    {
        guideLabel.ShowText(_text);
        guideLabelTrans.position = _pos;
    }

    /// <summary>
    /// Blanks the label by showing an empty string, whereas ResetGuide calls guideLabel.HideText.
    /// </summary>
    private void HideText()
    {
        guideLabel.ShowText(string.Empty);
    }


    #endregion

    #endregion


    #region Function1 Fight Guide

    public void BeginFirstGameGuide()
    {
        this.isGuiding = true;

        #region Local Function

        #region SFX
        // The clips are loaded again on each call and kept in fields for the later steps of the
        // chain.
        sfx_cardin = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Card_In");
        sfx_packagein = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Card_PackageIn");
        sfx_packageopen = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Card_PackageOpen");
        sfx_cardLight = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Card_ScratchCardEnd");
        #endregion

        #region Open And Card
        //打开FirstGame界面
        animFirstPackage.GetComponent<Collider>().enabled = true;
        guideParent.gameObject.SetActive(true);
        firstGameGo.SetActive(true);
        firstPackage.gameObject.SetActive(true);
        animFirstPackage.Play("PackageIdle");
        // The package starts at pointOriFirstPackage and tweens over 0.6 s to pointFirstPackage.
        // The first prompt appears at 0.8 s, after the move has ended.
        firstPackage.transform.position = pointOriFirstPackage.position;

        iTween.MoveTo(firstPackage.gameObject, iTween.Hash("position", pointFirstPackage,
            "easeType", "easeInQuad", "time", 0.6f));

        C_Invoke(ShowCardOpenGuideMassage, 0.8f);

        //开箱抽卡
        firstPackage.SetClickEvent(OpenPackage);

        // Clearing before adding leaves exactly one SpawnGreyCard subscription per card, even if
        // BeginFirstGameGuide runs again.
        cardLeft.OnSpawnCard = null;
        cardMid.OnSpawnCard = null;
        cardRight.OnSpawnCard = null;

        cardLeft.OnSpawnCard += SpawnGreyCard;
        cardMid.OnSpawnCard += SpawnGreyCard;
        cardRight.OnSpawnCard += SpawnGreyCard;

        currentGreyCardIndex = 0;
        #endregion

        #region ChangeCamera
        // There is no target to reparent here. The ResetGuide call inside EndCardGuide restores
        // the main camera.
        mainUICamera.enabled = false;
        guideCamera.enabled = true;
        #endregion

        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_packagein);

        #endregion
    }

    private void ShowCardOpenGuideMassage()
    {
        ShowText(GUIDEInfo.GUIDE_CARD_MESSAGE[0], pointFirstPackage.position);
    }
    private int currentGreyCardIndex = 0;

    private ItemCard currentItemCard;

    /// <summary>
    /// The finish handler is registered on each spawn and removed in ScretchCardFinish, so one
    /// finish event advances exactly one card.
    /// </summary>
    private void SpawnGreyCard(int _cardIndex)
    {
        SpawnOneGreyCard(_cardIndex);

        MarsSingelton<UIManager>.Instance.RegisterCardFinishEvent(ScretchCardFinish);
    }

    /// <summary>
    /// The light plays on currentItemCard, the next move is scheduled 0.3 s later, and then the
    /// handler unregisters itself so the next spawn can register it again.
    /// </summary>
    private void ScretchCardFinish()
    {
        currentGreyCardIndex++;
        currentItemCard.cardBehaviour.PlayLight();
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_cardLight);
        C_Invoke(MoveInNextCard, 0.3f);
        MarsSingelton<UIManager>.Instance.RemoveCardFinishEvent(ScretchCardFinish);
    }

    /// <summary>
    /// Example: after the first card Count is 1, so it tweens to cardPoints[0] in 0.2 s and
    /// cardLeft plays CardAnimInB. After the second, Count 2 sends it to cardPoints[2] with
    /// cardRight. After the third the guide ends, and that card stays where it spawned.
    /// </summary>
    private void MoveInNextCard()
    {
        if (cardList.Count == 1)
        {
            HideText();

            iTween.MoveTo(currentItemCard.itemTrans.gameObject, iTween.Hash("position",
                cardPoints[0].position, "easeType", "easeInQuad", "loopType", "none", "time",
                0.2f
                ));
            cardLeft.CardAnimInB();
        }
        else if (cardList.Count == 2)
        {
            iTween.MoveTo(currentItemCard.itemTrans.gameObject, iTween.Hash("position",
                cardPoints[2].position, "easeType", "easeInQuad", "loopType", "none", "time",
                0.2f
                ));
            cardRight.CardAnimInB();
        }
        else if (cardList.Count == 3)
        {
            StartCoroutine(EndCardGuide());
        }
    }

    IEnumerator EndCardGuide()
    {
        // Waits 0.5 s, fades the card lights and destroys the three cards, then waits another 1 s
        // before clearing the lists and resetting.
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < cardLightAlpha.Length; i++)
        {
            cardLightAlpha[i].PlayForward();
        }

        // cardList holds three entries here, because MoveInNextCard starts this coroutine only
        // when Count is 3.
        cardList[0].cardBehaviour.DestroySelf();
        cardList[2].cardBehaviour.DestroySelf();
        cardList[1].cardBehaviour.DestroySelf();

        yield return new WaitForSeconds(1f);

        cardList.Clear();

        for (int i = 0; i < greyCardList.Count; i++)
        {
            if (greyCardList[i] != null)
                Destroy(greyCardList[i].gameObject);
        }
        greyCardList.Clear();

        // ResetGuide runs before the flag save and OnCardGuideEnd, so listeners already see the
        // main camera active.
        ResetGuide();

        // This setter also saves character data.
        GUIDEInfo.HasCardGuide = true;

        if (OnCardGuideEnd != null)
            OnCardGuideEnd();

        firstGameGo.SetActive(false);
        firstPackage.gameObject.SetActive(false);
    }

    private void SpawnOneGreyCard(int _cardIndex)
    {
        // The grey copy stays under guideParent; it is kept in greyCardList so EndCardGuide
        // destroys it.
        Transform _trans = Instantiate(tmpCardGery, cardPoints[1].position, Quaternion.identity) as Transform;
        greyCardList.Add(_trans);
        _trans.parent = guideParent;
        _trans.localScale = Vector3.one;

        // Each grey card is paired with one coloured card spawned at the same slot.
        SpawnOneCard(_cardIndex);
    }

    private void SpawnOneCard(int _cardIndex)
    {
        ItemCard _item = new ItemCard();

        // Index 0 spawns the black card, 1 the pink card and 2 the green card. Any other index
        // leaves itemTrans null, and the GetComponent call below then throws.
        switch (_cardIndex)
        {
            case 0:
                _item.itemTrans = Instantiate(blackCard, cardPoints[1].position, Quaternion.identity) as Transform;
                break;
            case 1:
                _item.itemTrans = Instantiate(pinkCard, cardPoints[1].position, Quaternion.identity) as Transform;
                break;
            case 2:
                _item.itemTrans = Instantiate(greenCard, cardPoints[1].position, Quaternion.identity) as Transform;
                break;
        }

        _item.card = _item.itemTrans.GetComponent<CardItem>();

        _item.itemTrans.parent = guideParent;
        _item.itemTrans.localScale = Vector3.one;
        // Applied after reparenting and scaling, so the (-7, -7) offset is in guideParent's local
        // space.
        _item.itemTrans.localPosition += new Vector3(-7, -7, 0);

        _item.iconTrans = Instantiate(icons[_cardIndex]) as Transform;
        _item.iconTrans.parent = _item.card.GetIconPoint();
        _item.iconTrans.localPosition = Vector3.zero;
        _item.iconTrans.localScale = Vector3.one;

        _item.cardBehaviour = _item.itemTrans.GetComponent<CardBehaviour>();

        // Cards 0 and 1 show stars taken from DataManager's rarity for pet 1001 and gun 0. Card 2
        // shows the number 20 instead.
        switch (_cardIndex)
        {
            case 0:
                _item.card.starDisplay.gameObject.SetActive(true);
                int petrarity = MarsSingelton<DataManager>.Instance.GetPetRarity(1001);
                _item.card.ShowStar(petrarity);
                break;
            case 1:
                _item.card.starDisplay.gameObject.SetActive(true);
                int gunrarity = MarsSingelton<DataManager>.Instance.GetGunRarity(0);
                _item.card.ShowStar(gunrarity);
                break;
            case 2:
                _item.card.numDisplay.gameObject.SetActive(true);
                _item.card.ShowNum(20);
                break;
        }

        cardList.Add(_item);

        // ScretchCardFinish lights this card and MoveInNextCard moves it.
        currentItemCard = _item;
    }

    #region Card Guide

    /// <summary>
    /// Timeline after OpenPackage: left card in at 1.4 s, middle at 1.9 s, right at 2.4 s, left out
    /// at 3.4 s, right out at 3.9 s, and the second prompt at 4.2 s.
    /// </summary>
    private IEnumerator GuideCardIn()
    {
        yield return new WaitForSeconds(1.4f);
        cardLeft.CardAnimIn();
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_cardin);
        yield return new WaitForSeconds(0.5f);
        cardMid.CardAnimIn();
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_cardin);
        yield return new WaitForSeconds(0.5f);
        cardRight.CardAnimIn();
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_cardin);

        yield return new WaitForSeconds(1f);
        cardLeft.CardAnimOut();
        yield return new WaitForSeconds(0.5f);
        cardRight.CardAnimOut();

        yield return new WaitForSeconds(0.3f);

        ShowText(GUIDEInfo.GUIDE_CARD_MESSAGE[1], pointFirstPackage.position);
    }

    private void OpenPackage()
    {
        // Disabling the collider stops a second click from replaying the opening and starting
        // another GuideCardIn.
        animFirstPackage.GetComponent<Collider>().enabled = false;
        animFirstPackage.Play("AnimationOpen");

        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_packageopen);

        StartCoroutine(GuideCardIn());

        // The first prompt is cleared right away. GuideCardIn shows the second prompt later.
        HideText();
    }

    #endregion

    #endregion

    #endregion
}
