/*
 * Turns gun table rows into GunInfo records holding per-level damage and upgrade costs plus lease
 * prices, then serves them by gun index, which is the row's position in gunInfoList. Cells holding
 * two numbers are written as a+b and split on '+'. GetGunLeaseCost expands the three stored lease
 * prices into four price tiers.
 */
using System;
using System.Collections.Generic;

namespace Assets._Scripts.GameBase.Data
{
    public class DataGun
    {
        [Serializable]
        public class GunInfo
        {
            public int rarity;

            public int[] demages;
            public int[] secondDemages;
            public int secondCount;

            public int[] holyCosts;
            public int[] gemCosts;

            public int[] leaseHolyCosts;
            public int[] leaseGemCosts;
        }

        public List<GunInfo> gunInfoList = new List<GunInfo>();
        string[] splitStrs;

        public void InitGunInfo(List<DataModel> data)
        {
            for (int i = 0; i < data.Count; i++)
            {
                GunInfo info = new GunInfo();
                // These fixed sizes fit a row of 18 columns: 0–6 damage, 7–13 holy+gem upgrade
                // costs, 14 rarity and 15–17 holy+gem lease prices; longer rows overrun these
                // arrays.
                info.demages = new int[7];
                info.holyCosts = new int[7];
                info.gemCosts = new int[7];
                info.leaseHolyCosts = new int[3];
                info.leaseGemCosts = new int[3];
                splitStrs = data[i].datas[0].Split('+');
                // Only column 0 decides whether a second damage array exists; secondCount is the
                // number of '+' parts after the first, so "40+10+10" gives 2.
                if (splitStrs.Length > 1)
                {
                    info.secondDemages = new int[7];
                    info.secondCount = splitStrs.Length - 1;
                }
                else
                {
                    info.secondDemages = null;
                    info.secondCount = 0;
                }
                info.rarity = int.Parse(data[i].datas[14]);
                // Stopping four short of the end keeps column 14 and the lease columns out of this
                // loop; with 18 columns n runs 0–13.
                for (int n = 0; n < data[i].datas.Length - 4; n++)
                {
                    splitStrs = (data[i].datas[n].Split('+'));
                    if (n < 7)
                    {
                        info.demages[n] = int.Parse(splitStrs[0]);
                        if (splitStrs.Length > 1)
                        {
                            info.secondDemages[n] = int.Parse(splitStrs[1]);
                        }
                    }
                    else
                    {
                        for (int count = 0; count < splitStrs.Length; count++)
                        {
                            // Columns 7 onward fill cost slot n - 7, taking the holy cost from the
                            // first part and the gem cost from the second.
                            info.holyCosts[n - 7] = int.Parse(splitStrs[0]);
                            info.gemCosts[n - 7] = int.Parse(splitStrs[1]);
                        }
                    }
                }

                for (int n = 15; n < data[i].datas.Length; n++)
                {
                    splitStrs = (data[i].datas[n].Split('+'));
                    info.leaseHolyCosts[n - 15] = int.Parse(splitStrs[0]);
                    info.leaseGemCosts[n - 15] = int.Parse(splitStrs[1]);
                }

                gunInfoList.Add(info);
            }
        }

        public int GetGunDemage(int gunIndex, int gunLevel)
        {
            return gunInfoList[gunIndex].demages[gunLevel];
        }

        public int GetGunSecondDemage(int gunIndex, int gunLevel)
        {
            // Guns whose column 0 had no '+' part report 0 second damage.
            if (gunInfoList[gunIndex].secondDemages != null)
            {
                return gunInfoList[gunIndex].secondDemages[gunLevel];
            }
            return 0;
        }

        public int GetGunSecondCount(int gunIndex)
        {
            return gunInfoList[gunIndex].secondCount;
        }

        public int GetGunHolyCost(int gunIndex, int gunLevel)
        {
            return gunInfoList[gunIndex].holyCosts[gunLevel];
        }

        public int GetGunGemCost(int gunIndex, int gunLevel)
        {
            return gunInfoList[gunIndex].gemCosts[gunLevel];
        }
        public int GetRarity(int gunIndex)
        {
            return gunInfoList[gunIndex].rarity;
        }

        public EventArgsDefine.GoodsArgs GetGunLeaseCost(int gunIndex)
        {
            EventArgsDefine.GoodsArgs args = new EventArgsDefine.GoodsArgs();
            args.holycount[0] = gunInfoList[gunIndex].leaseHolyCosts[0];
            args.gemcount[0] = gunInfoList[gunIndex].leaseGemCosts[0];

            args.holycount[1] = gunInfoList[gunIndex].leaseHolyCosts[1] * 7;
            args.gemcount[1] = gunInfoList[gunIndex].leaseGemCosts[1] * 7;

            args.holycount[2] = gunInfoList[gunIndex].leaseHolyCosts[2] * 30;
            args.gemcount[2] = gunInfoList[gunIndex].leaseGemCosts[2] * 30;

            // Integer division happens before the float conversion, so gunIndex 0 gives 7 - 1 = 6
            // and a factor of 1.6, while gunIndex 3 gives 7 - 2 = 5 and 1.5.
            float precent = 7 - (gunIndex + 2) / 2;
            precent = 1f + precent / 10f;
            // Tier 3 is tier 2 scaled by that factor and truncated by the int cast; a lease price
            // of 10 on gunIndex 0 gives 10 * 30 * 1.6 = 480.
            args.holycount[3] =(int)( gunInfoList[gunIndex].leaseHolyCosts[2] * 30 * precent);
            args.gemcount[3] = (int)(gunInfoList[gunIndex].leaseGemCosts[2] * 30 * precent);
            return args;
        }
    }


}
