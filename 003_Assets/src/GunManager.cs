/*
 * Forwards a weapon index to GameInfo's gun setup and keeps no state.
 */
using UnityEngine;

public class GunManager : MarsSingelton<GunManager> {
    public void SetUpWeapon(int index)
    {
        GameInfo.Instance.SetUpGun(index);
    }
}
