/*
 * Singleton holding inspector references to the others, bag and task tip views.
 */
using UnityEngine;

public class CUITipController : MarsSingelton<CUITipController> {

    public TipOthers tipOthers;
    public TipBag tipBag;
    public TipTask tipTask;


}
