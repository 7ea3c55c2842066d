/*
 * Holds the player's wedding choices: cake, DJ, thank-you card, venue and the mini-game type. The
 * class is shaped for LitJson serialization. Init resets the choices and draws six candidate card
 * values. SetRandom then fills the one field that matches a task type.
 */
using ZenmeNia;
using Game.Cake;
using Game.Task;
using LitJson;
using UnityEngine;

namespace Game.Wedding
{
    public class WeddingSaveData
    {
        /// <summary>
        /// Marked so that LitJson leaves this constant out of the saved JSON.
        /// </summary>
        [JsonIgnore]
        public const string Skip = "Skip";

        public CakeData cakeData;
        public int index_DJ;
        public int index_Card;
        public int index_Venue;
        public string miniGameType;

        public int[] cardIndexArray;
        /// <summary>
        /// Leaves every field at its default, so cardIndexArray stays null until Init assigns it.
        /// </summary>
        public WeddingSaveData() { }

        public void Init()
        {
            index_Venue = 0;
            index_Card = 0;
            index_DJ = 0;

            miniGameType = string.Empty;
            cakeData = CakeData.GetDefaultData();

            
            // Each RandomId read is shifted by one. The six results are the pool that SetRandom
            // picks a card from.
            TallenorRandomIdGenerator randomId = new TallenorRandomIdGenerator(12);
            cardIndexArray = new int[] {
                randomId.RandomId + 1,
                randomId.RandomId + 1,
                randomId.RandomId + 1,
                randomId.RandomId + 1,
                randomId.RandomId + 1,
                randomId.RandomId + 1
            };
        }

        public void SetRandom(TaskType type)
        {
            switch (type)
            {
                case TaskType.Cake:
                    cakeData = CakeData.GetRandomData();
                    // Turns off the cake's own random flag after the random data is taken.
                    cakeData.randomEnable = false;
                    break;
                case TaskType.DJs:
                    // The integer Random.Range excludes its upper bound, so this yields 1, 2 or 3.
                    index_DJ = Random.Range(1, 4);
                    break;
                case TaskType.Venue:
                    index_Venue = Random.Range(1, 4);
                    break;

                case TaskType.ThanksCard:
                    // Picks one of the six pre-drawn values, index 0 to 5. It requires Init to
                    // have filled cardIndexArray first. Task types not listed leave the data
                    // unchanged.
                    index_Card = cardIndexArray[Random.Range(0, 6)];
                break;
            }
        }
    }

}
