/*
 * Builds random three-card packages from parsed table rows. InitCardInfo turns each row into a
 * CardInfo and sums a weight total for each colour. The per-colour pickers roll against that total
 * and copy the chosen row, stamped with the drawn colour. InitOnePackage picks a package recipe by
 * colour and stores the result in currentCards, which the three getters read. InitCardInfo must
 * run before any package is drawn, and the getters return zeros until a package exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets._Scripts.GameBase.Data
{
    public class DataCard
    {
        /// <summary>
        /// Running sum of greenWeight over cardList; it is the exclusive upper bound of the green
        /// roll, and the pink and black totals below work the same way.
        /// </summary>
        private int allWeightGreen = 0;

        private int allWeightPink = 0;

        private int allWeightBlack = 0;

        public List<CardInfo> cardList = new List<CardInfo>();

        /// <summary>
        /// The package last built by InitOnePackage; it becomes null when InitOnePackage gets a
        /// colour it does not handle.
        /// </summary>
        private CardInfo[] currentCards = new CardInfo[3];

        /// <summary>
        /// Totals and the list are cleared first so a second call replaces the data instead of
        /// adding to it. Each row's datas must hold at least five integer strings in the order
        /// type, target, green, pink, black, or int.Parse throws.
        /// </summary>
        public void InitCardInfo(List<DataModel> dataList)
        {
            this.allWeightGreen = 0;
            this.allWeightPink = 0;
            this.allWeightBlack = 0;
            this.cardList.Clear();
            for (int i = 0; i < dataList.Count; i++)
            {
                CardInfo cardInfo = new CardInfo();
                cardInfo.cardType = int.Parse(dataList[i].datas[0]);
                cardInfo.targetInfo = int.Parse(dataList[i].datas[1]);
                cardInfo.greenWeight = int.Parse(dataList[i].datas[2]);
                cardInfo.pinkWeight = int.Parse(dataList[i].datas[3]);
                cardInfo.blackWeight = int.Parse(dataList[i].datas[4]);
                this.allWeightGreen += cardInfo.greenWeight;
                this.allWeightPink += cardInfo.pinkWeight;
                this.allWeightBlack += cardInfo.blackWeight;
                this.cardList.Add(cardInfo);
            }
        }

        private CardInfo GetOneGreenCard()
        {
            CardInfo oneCardInfo = null;
            // The integer Range excludes its maximum, so the roll lies in 0..total-1. With weights
            // 2, 5 and 3 (total 10) and a roll of 6: 6-2=4, then 4-5=-1 stops on the second card.
            // Each card is therefore chosen with probability weight/total. A card is found only
            // when the total is above zero.
            int weight = UnityEngine.Random.Range(0, this.allWeightGreen);
            for (int i = 0; i < this.cardList.Count; i++)
            {
                weight -= this.cardList[i].greenWeight;
                if (weight < 0)
                {
                    oneCardInfo = this.cardList[i];
                    break;
                }
            }
            // The copy keeps cardList rows separate from the cards handed out. cardColor records
            // the colour the card was drawn with, not a value read from the row.
            oneCardInfo = this.CopyCard(oneCardInfo, CardColor.GREEN);
            return oneCardInfo;
        }

        private CardInfo GetOnePinkCard()
        {
            CardInfo oneCardInfo = null;
            // Same walk as the green picker, but using pinkWeight and its total.
            int weight = UnityEngine.Random.Range(0, this.allWeightPink);
            for (int i = 0; i < this.cardList.Count; i++)
            {
                weight -= this.cardList[i].pinkWeight;
                if (weight < 0)
                {
                    oneCardInfo = this.cardList[i];
                    break;
                }
            }
            oneCardInfo = this.CopyCard(oneCardInfo, CardColor.PINK);
            return oneCardInfo;
        }

        private CardInfo GetOneBlackCard()
        {
            CardInfo oneCardInfo = null;
            // Same walk as the green picker, but using blackWeight and its total.
            int weight = UnityEngine.Random.Range(0, this.allWeightBlack);
            for (int i = 0; i < this.cardList.Count; i++)
            {
                weight -= this.cardList[i].blackWeight;
                if (weight < 0)
                {
                    oneCardInfo = this.cardList[i];
                    break;
                }
            }
            oneCardInfo = this.CopyCard(oneCardInfo, CardColor.BLACK);
            return oneCardInfo;
        }

        /// <summary>
        /// Copies every field of source and sets cardColor to the given colour.
        /// </summary>
        private CardInfo CopyCard(CardInfo source, int color)
        {
            CardInfo copy = new CardInfo();
            copy.cardColor = color;
            copy.cardType = source.cardType;
            copy.targetInfo = source.targetInfo;
            copy.greenWeight = source.greenWeight;
            copy.pinkWeight = source.pinkWeight;
            copy.blackWeight = source.blackWeight;
            return copy;
        }

        /// <summary>
        /// Sends the draw to the picker for that colour; any other value returns null.
        /// </summary>
        private CardInfo GetOneCard(int cardType)
        {
            CardInfo oneCardInfo = null;
            switch (cardType)
            {
                case CardColor.GREEN:
                    oneCardInfo = this.GetOneGreenCard();
                    break;
                case CardColor.PINK:
                    oneCardInfo = this.GetOnePinkCard();
                    break;
                case CardColor.BLACK:
                    oneCardInfo = this.GetOneBlackCard();
                    break;
            }
            return oneCardInfo;
        }

        /// <summary>
        /// Makes three independent green draws, so the same row can appear more than once.
        /// </summary>
        private CardInfo[] GetOneGreenPackage()
        {
            CardInfo[] newPackage = new CardInfo[3];
            for (int i = 0; i < 3; i++)
            {
                newPackage[i] = this.GetOneCard(CardColor.GREEN);
            }
            return newPackage;
        }

        private CardInfo[] GetOnePinkPackage()
        {
            CardInfo[] newPackage = new CardInfo[3];
            int random = 0;
            // The first slot is always pink. Each of the other two slots is green or pink with
            // equal chance.
            newPackage[0] = this.GetOneCard(CardColor.PINK);
            for (int i = 1; i < 3; i++)
            {
                random = UnityEngine.Random.Range(0, 100);
                if (random < 50)
                {
                    newPackage[i] = this.GetOneCard(CardColor.GREEN);
                }
                else
                {
                    newPackage[i] = this.GetOneCard(CardColor.PINK);
                }
            }
            return newPackage;
        }

        private CardInfo[] GetOneBlackPackage()
        {
            CardInfo[] newPackage = new CardInfo[3];
            int random = 0;
            int nowType = 0;
            newPackage[0] = this.GetOneCard(CardColor.BLACK);
            for (int i = 1; i < 3; i++)
            {
                // The roll is 0..59. Values 0-29 give green (half), 30-49 give pink (one third)
                // and 50-59 give black (one sixth). The first slot is always black.
                random = UnityEngine.Random.Range(0, 60);
                if (random < 30)
                {
                    nowType = CardColor.GREEN;
                }
                else if (random < 50)
                {
                    nowType = CardColor.PINK;
                }
                else {
                    nowType = CardColor.BLACK;
                }
                newPackage[i] = this.GetOneCard(nowType);
            }
            return newPackage;
        }

        /// <summary>
        /// Builds the package for the given colour, keeps it for the getters and returns it. Any
        /// other colour yields null.
        /// </summary>
        public CardInfo[] InitOnePackage(int packageType)
        {
            this.currentCards = null;
            switch (packageType)
            {
                case CardColor.GREEN:
                    this.currentCards = this.GetOneGreenPackage();
                    break;
                case CardColor.PINK:
                    this.currentCards = this.GetOnePinkPackage();
                    break;
                case CardColor.BLACK:
                    this.currentCards = this.GetOneBlackPackage();
                    break;
            }
            return this.currentCards;
        }

        /// <summary>
        /// Returns the three cardType values of the current package, or three zeros if there is
        /// none. The package must have all three slots filled.
        /// </summary>
        public int[] GetCardTypes()
        {
            int[] cardtypes = new int[3];
            if (this.currentCards != null)
            {
                cardtypes[0] = this.currentCards[0].cardType;
                cardtypes[1] = this.currentCards[1].cardType;
                cardtypes[2] = this.currentCards[2].cardType;
            }
            return cardtypes;
        }

        /// <summary>
        /// Same as GetCardTypes, but returns targetInfo for each slot.
        /// </summary>
        public int[] GetCardInfos()
        {
            int[] cardInfos = new int[3];
            if (this.currentCards != null)
            {
                cardInfos[0] = this.currentCards[0].targetInfo;
                cardInfos[1] = this.currentCards[1].targetInfo;
                cardInfos[2] = this.currentCards[2].targetInfo;
            }
            return cardInfos;
        }

        /// <summary>
        /// Returns the colour each card was drawn with, which can differ from the package colour in
        /// pink and black packages.
        /// </summary>
        public int[] GetCardColor()
        {
            int[] cardInfos = new int[3];
            if (this.currentCards != null)
            {
                cardInfos[0] = this.currentCards[0].cardColor;
                cardInfos[1] = this.currentCards[1].cardColor;
                cardInfos[2] = this.currentCards[2].cardColor;
            }
            return cardInfos;
        }

        /// <summary>
        /// One parsed table row plus the colour it was drawn with. cardColor stays 0 for the rows
        /// in cardList and is set only on copies.
        /// </summary>
        public class CardInfo
        {
            public int cardColor;
            
            public int cardType;

            public int targetInfo;

            public int greenWeight;

            public int pinkWeight;

            public int blackWeight;
        }

        /// <summary>
        /// Returns a fixed count for each package colour and 0 for any colour not listed.
        /// </summary>
        internal int GetHolyCount(int packageType)
        {
            int holyCount = 0;
            switch (packageType)
            {
                case CardColor.GREEN:
                    holyCount = 588;
                    break;
                case CardColor.PINK:
                    holyCount = 0;
                    break;
                case CardColor.BLACK:
                    holyCount = 0;
                    break;
            }
            return holyCount;
        }

        /// <summary>
        /// Returns a fixed count for each package colour and 0 for any colour not listed.
        /// </summary>
        internal int GetGemCount(int packageType)
        {
            int gemCount = 0;
            switch (packageType)
            {
                case CardColor.GREEN:
                    gemCount = 0;
                    break;
                case CardColor.PINK:
                    gemCount = 108;
                    break;
                case CardColor.BLACK:
                    gemCount = 888;
                    break;
            }
            return gemCount;
        }
    }
}
