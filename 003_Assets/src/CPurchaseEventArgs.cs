/*
 * Immutable purchase event payload carrying only the goods id.
 */
using UnityEngine;

public class CPurchaseEventArgs : System.EventArgs {
    public readonly int goodsId;

    public CPurchaseEventArgs(int _goodsId) {
	    this.goodsId = _goodsId;
    }
}
