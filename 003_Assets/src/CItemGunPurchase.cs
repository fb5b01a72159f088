/*
 * Drives one gun entry in the store: it shows a star rating and holy and gem prices, each price in
 * either a normal or a red label. Clicks on its buy and try buttons become BuyArgs passed to the
 * OnBuy or OnTry delegates. Prices must be drawn after the item is enabled, because OnEnable
 * resets them to zero. UpdateItemNumber recolours the prices against the player's balances, and
 * BuySucceed disables the buy button when the goods index matches.
 */
using UnityEngine;


public class CItemGunPurchase : MarsBehaviour
{

    public delegate void BuyDelegate(object sender, CPurchaseArgs.BuyArgs e);
    public BuyDelegate OnBuy;

    public BuyDelegate OnLease;

    public delegate void TryDelegate(object sender, CPurchaseArgs.BuyArgs e);
    public TryDelegate OnTry;

    public delegate void CompleteBuyDelegate(CItemGunPurchase itemPurchase);
    public CompleteBuyDelegate OnCompletePurchase;

    public CStarDisplay starDisplay;
    public CUINumber holyCount;
    public CUINumber holyCountR;
    public CUINumber gemCount;
    public CUINumber gemCountR;

    public Transform iconPosition;

    public CBtnStore btnBuy;
    public CBtnStore btnTry;

    public GameObject packageGo;

    private int numholy = 0;
    private int numgem = 0;

    private int goodsIndex;
    private int goodsID;

    public void ShowStar(int _count)
    {
        starDisplay.ShowLightStars(_count);
    }

    /// <summary>
    /// Only one of the two labels is drawn at a time; the other is reset, so switching colour does
    /// not leave both visible.
    /// </summary>
    public void DrawHoly(int _count,bool isRed)
    {
        numholy = _count;
        if (!isRed)
        {
            holyCountR.Reset();
            holyCount.DrawUINumber(_count);
        }
        else
        {
            holyCount.Reset();
            holyCountR.DrawUINumber(_count);
        }

    }

    public void DrawGem(int _count, bool isRed)
    {
        numgem = _count;
        if (!isRed)
        {
            gemCountR.Reset();
            gemCount.DrawUINumber(_count);
        }
        else
        {
            gemCount.Reset();
            gemCountR.DrawUINumber(_count);
        }

    }

    /// <summary>
    /// Handlers are added here and removed in OnDisable, so repeated enable and disable cycles do
    /// not stack duplicate subscriptions.
    /// </summary>
    void OnEnable()
    {
        numholy = 0;
        numgem = 0;

        btnBuy.ClickEvent += BuyItemEvent;
        btnTry.ClickEvent += TryItemEvent;
    }

    void OnDisable()
    {
        btnBuy.ClickEvent -= BuyItemEvent;
        btnTry.ClickEvent -= TryItemEvent;
    }

    void BuyItemEvent()
    {
        if (OnBuy != null)
        {
            var args = new CPurchaseArgs.BuyArgs();
            args.goodsIndex = this.goodsIndex;
            args.holyCount = this.numholy;
            args.gemCount = this.numgem;
            OnBuy(this, args);
        }

    }

    void TryItemEvent()
    {
        if (OnTry != null)
        {
            // Try requests carry only the goods index; the price fields stay at their defaults.
            var args = new CPurchaseArgs.BuyArgs();
            args.goodsIndex = this.goodsIndex;
            OnTry(this, args);
        }
    }

    /// <summary>
    /// A price turns red when the player has less than it. With 50 holy and a price of 80,
    /// DrawHoly(80, true) runs, while an equal balance stays normal.
    /// </summary>
    public void UpdateItemNumber(int roleHolyCount, int roleGemCount)
    {
        if (roleHolyCount >= numholy)
            this.DrawHoly(numholy, false);
        else
            this.DrawHoly(numholy, true);

        if (roleGemCount >= numgem)
            this.DrawGem(numgem, false);
        else
            this.DrawGem(numgem, true);
    }

    public void SetGoodsIndex(int _goodsIndex)
    {
        goodsIndex = _goodsIndex;
    }

    public void SetGoodsID(int _ID)
    {
        goodsID = _ID;
    }

    public void BuySucceed(int _goodsIndex)
    {
        if (goodsIndex == _goodsIndex)
        {
            btnBuy.SetDisable();   
        }
    }

    public void DrawPackage()
    {
        packageGo.SetActive(true);
    }

}
