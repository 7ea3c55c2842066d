/*
 * Shared state for the wedding flow: the chosen step type, dancer, dance step list and shoot data,
 * plus captured textures. AddShootTexture puts each texture into both the card texture data and
 * textureList; CleanTexture destroys those in the list and drops it, and AddShootTexture recreates
 * it if called again.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Game.Wedding
{
    public class WeddingSceneData
    {
        public WeddingStepType stepType;

        public int dancerIndex;

        public List<ContestStepData> danceStepList;

        public WeddingShootSaveData shootData;

        public WeddingTest weddingTest;

        public CardMakerItem cardItem;

        public CardEditManager cardEditManager;

        public CardEditTextureData TextureData = new CardEditTextureData();

        public List<Texture> textureList = new List<Texture>();

        public void SetStepData(List<ContestStepData> list)
        {
            this.danceStepList = list;
        }

        /// <summary>
        /// Prepends the local path header to a wedding folder under persistent data, then appends
        /// fileName.
        /// </summary>
        public static string GetLoadPath(string fileName)
        {
            string title = CardItemData.LocalPathProtocalHeader() + Path.Combine(Application.persistentDataPath, "wedding");
            return Path.Combine(title, fileName);
        }

        public static string GetCardPath(string fileName)
        {
            string title = CardItemData.LocalPathProtocalHeader() + Path.Combine(Application.persistentDataPath, "wedding_card");
            return Path.Combine(title, fileName);
        }

        /// <summary>
        /// Replaces the selection with the classical type, dancer 1 and a one-step list holding
        /// step 1.
        /// </summary>
        public void SetSkipMode()
        {
            this.stepType = WeddingStepType.Classical;
            this.dancerIndex = 1;
            this.danceStepList = new List<ContestStepData>
            {
                new ContestStepData
                {
                    type = WeddingStepType.Classical,
                    index = 1
                }
            };
        }

        public void AddShootTexture(Texture2D texture2D)
        {
            if (TextureData == null)
            {
                TextureData = new CardEditTextureData();
            }
            if (textureList == null)
            {
                textureList = new List<Texture>();
            }
            TextureData.AddTexture(texture2D);
            textureList.Add(texture2D);
        }

        /// <summary>
        /// Destroys each texture in the list and nulls the list; TextureData is not touched here.
        /// </summary>
        public void CleanTexture()
        {
            if (textureList == null)
            {
                return;
            }
            foreach (var item in textureList)
            {
                if (item != null)
                {
                    GameObject.Destroy(item);
                }
            }
            textureList.Clear();
            textureList = null;
        }
    }
}
