/*
 * OnPurchase raises PurchaseEvent with the CPurchase as sender and does nothing when there are no
 * subscribers. The succeed and shortage callbacks are plain delegate fields that any holder may
 * set or call.
 */
using UnityEngine;


public class CPurchase {

    public bool isConfirmPurchase = false;

    public delegate void PurchaseHandler(object sender, CPurchaseEventArgs e);
    public event PurchaseHandler PurchaseEvent;
    public void OnPurchase(CPurchaseEventArgs e) {
        if (this.PurchaseEvent != null) {
            this.PurchaseEvent.Invoke(this, e);
        }    
    }

    public delegate void PurchaseSucceedHandler(bool isSucceed);
    public PurchaseSucceedHandler PurchaseSucceedEvent;
    public delegate void PurchaseCostLessHandler();
    public PurchaseCostLessHandler OnLessHoly;
    public PurchaseCostLessHandler OnLessGem;
}

public class CPurchaseArgs {
    public class PurchaseArgs : System.EventArgs {
        public int holyCount;
        public int gemCount;
    }

    /// <summary>
    /// Upgrade and buy args add a goods index to the inherited holy and gem counts.
    /// </summary>
    public class UpgradeArgs : PurchaseArgs {
        public int goodsIndex;
    }

    public class BuyArgs : PurchaseArgs {
        public int goodsIndex;
    }
}
