/*
 * Reads pet table rows into PetInfo records and derives level-scaled duration, cooldown and price
 * values from them by pet ID. Every getter first finds the record with GetPetFormID, so the ID
 * must have been loaded by InitPetInfo. Lease prices come from the GameSettings tables rather than
 * from the row.
 */
using System;
using System.Collections.Generic;

namespace Assets._Scripts.GameBase.Data
{
    public class DataPet
    {
        public class PetInfo
        {
            public int petID;
            public int petCD;
            public int petAddCD;
            public int petDuration;
            public int petAddDuration;
            public int petRarity;

            public int[] holyCost;
            public int[] gemCost;

            public int[] leaseHolyCost;
            public int[] leaseGemCost;
        }

        public List<PetInfo> petInfos = new List<PetInfo>();

        public void InitPetInfo(List<DataModel> data)
        {
            for (int i = 0; i < data.Count; i++)
            {
                petInfos.Add(InitPet(data[i]));
            }
        }

        private PetInfo InitPet(DataModel data)
        {
            PetInfo info = new PetInfo();
            info.petID = int.Parse(data.datas[0]);
            // Row layout: 0 ID, 1–5 holy+gem price pairs, 6 base cooldown, 7 cooldown step, 8 base
            // duration, 9 duration step, 10 rarity.
            info.petCD = int.Parse(data.datas[6]);
            info.petAddCD = int.Parse(data.datas[7]);
            info.petDuration = int.Parse(data.datas[8]);
            info.petAddDuration = int.Parse(data.datas[9]);
            info.petRarity = int.Parse(data.datas[10]);

            info.holyCost = new int[5];
            info.gemCost = new int[5];
            for (int i = 0; i < 5;  i++)
            {
                string[] cost = data.datas[i + 1].Split('+');
                info.holyCost[i] = int.Parse(cost[0]);
                info.gemCost[i] = int.Parse(cost[1]);
            }
            return info;
        }

        private PetInfo GetPetFormID(int _petID)
        {
            for (int i = 0; i < petInfos.Count; i++)
            {
                if (petInfos[i].petID.Equals(_petID))
                {
                    return petInfos[i];
                }
            }
            return null;
        }

        public int GetPetCount()
        {
            return petInfos.Count;
        }


        public int GetPetRarity(int _ID)
        {
            PetInfo info= GetPetFormID(_ID);

            int result = 0;
            result = info.petRarity;
            return result;
        }

        public int GetPetDuration(int _ID, int _Level)
        {
            PetInfo info = GetPetFormID(_ID);

            int result = 0;
            // Duration grows linearly: base 10 with step 2 at level 3 gives 10 + 2 * 3 = 16.
            result = info.petDuration + (info.petAddDuration * _Level);
            return result;
        }

        public int GetPetCD(int _ID, int _level)
        {
            PetInfo info = GetPetFormID(_ID);

            int result = 0;
            // Cooldown shrinks linearly with no lower bound: base 30 with step 5 at level 4 gives
            // 30 - 20 = 10, and level 7 would give -5.
            result = info.petCD - (info.petAddCD * _level);
            
            return result;
        }

        public int GetPetHolyCost(int _ID, int _level )
        {
            PetInfo info = GetPetFormID(_ID);
            int result = 0;
            // Only the price pair from column 2 is used, scaled by 1 + 0.5 per level and
            // truncated: holy price 40 at level 3 gives 40 * 2.5 = 100.
            result = (int)(info.holyCost[1] * (1 + _level * 0.5f));
            return result;
        }

        public int GetPetGemCost(int _ID, int _level)
        {
            PetInfo info = GetPetFormID(_ID);
            int result = 0;
            result = (int)(info.gemCost[1] * (1 + _level * 0.5f));
            return result;
        }

        internal EventArgsDefine.GoodsArgs GetPetLeaseCost(int _ID)
        {
            PetInfo info = GetPetFormID(_ID);
            EventArgsDefine.GoodsArgs args = new EventArgsDefine.GoodsArgs();
            for (int i = 0; i < 3; i++)
            {
                // Table rows start at ID 1001, so pet 1003 reads row 2; IDs below 1001 or past the
                // table throw IndexOutOfRangeException.
                args.holycount[i] = GameSettings.petLeaseHoly[_ID - 1001, i];
                args.gemcount[i] = GameSettings.petLeaseGem[_ID - 1001, i];
            }
            return args;
        }
    }
}
