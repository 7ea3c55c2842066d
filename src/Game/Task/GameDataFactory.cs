/*
 * Builds customer wedding tasks: the bride, groom and secondary roles' looks, the list of tasks a
 * customer asks for, and the wedding planning values. CreateTaskSystem is the main entry. It
 * creates the roles, then AddTaskData picks one of eleven scripted task lists keyed by the saved
 * CreateTaskNum, or a weighted random list from the day's config once that count passes ten. The
 * tasks are then interleaved normal/bonus, and the counter is incremented and saved.
 * tempWeddingData is shared with CreatePopupTypeTaskItem for card targets, and needRvItem with
 * GetTaskAviableTarget. Init must run before any method that touches the asset control or save
 * module.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenmeNia;
using TabTale;
using UnityEngine;
using Game.Dressup;
using Game.Makeup;
using Game.Wedding;
using Game.SaveModule;

namespace Game.Task
{
	/// <summary>
	/// Singleton factory whose fields carry state between calls during one task creation.
	/// </summary>
	public class GameDataFactory : Singleton<GameDataFactory>
	{
        CocoAssetControl _assetControl;
		GameSaveModule _gameSaveModule;
        /// <summary>
        /// Chooses which bonus weight table GetRandomTaskTypes uses: _BounWeight when true,
        /// _NormalBounWeight otherwise.
        /// </summary>
        public bool PurchaseFullVersion = false;
        /// <summary>
        /// Wedding data of the task being built, assigned in CreateTaskSystem before tasks are made
        /// so ThanksCard targets use its card options. It is not reset afterwards, so card tasks
        /// made later outside CreateTaskSystem use the last created wedding's options.
        /// </summary>
        WeddingSaveData tempWeddingData;

        /// <summary>
        /// Role data held while CreateTaskSystem runs; all four are set back to null at its end.
        /// </summary>
        GameRoleDB _tempbridegroomData = null;
        GameRoleDB _tempbrideData = null;

        GameRoleDB _tempBestManData = null;
        GameRoleDB _tempbridesmaidData = null;


        /// <summary>
        /// Cap on tasks when a bonus is added: a request of five or more gets no bonus, and a
        /// smaller one keeps at most four normal tasks so the total stays at five or less.
        /// </summary>
        readonly int MaxTaskNum = 5;
        /// <summary>
        /// When true, GetTaskAviableTarget also draws RV-locked items; CreateTaskAccordingLevel
        /// sets it per task and clears it right after.
        /// </summary>
        bool needRvItem = false;

        /// <summary>
        /// GetWeightIndex over a day's TaskWeight returns an index into this list, so weight
        /// positions must follow this order and the weight list may hold at most nine entries.
        /// </summary>
        List<TaskType> NormalTaskTypes = new List<TaskType>() { TaskType.GroomSaloon, TaskType.BridalSaloon, TaskType.BestMan, TaskType.Bridesmaids, TaskType.BeautyArtist,TaskType.BeautyArtist_boy,TaskType.Venue, TaskType.ThanksCard, TaskType.DJs };
        /// <summary>
        /// Index 0 is Cake and index 1 is Spa; the bonus weight tables index into this list.
        /// </summary>
        List<TaskType> bounsTaskTypes = new List<TaskType>() { TaskType.Cake, TaskType.Spa };

        /// <summary>
        /// Weights for Cake, Spa and "no bonus". Example: the total is 110, so a roll of 1–65 gives
        /// Cake, 66–100 Spa and 101–110 no bonus.
        /// </summary>
        List<int> _BounWeight = new List<int> { 65,35,10};
        /// <summary>
        /// Two weights only, so this table always yields a bonus: Cake for rolls 1–60 and Spa for
        /// 61–100.
        /// </summary>
        List<int> _NormalBounWeight = new List<int> { 60, 40 };

        public GameDataFactory()
		{
			
		}

		/// <summary>
		/// Resolves the asset control and save module from CocoRoot; the other members dereference
		/// both.
		/// </summary>
		public override void Init()
		{
			_assetControl = CocoRoot.GetInstance<CocoAssetControl>();
			_gameSaveModule = CocoRoot.GetInstance<GameSaveModule>();
		}

        /// <summary>
        /// Collects the customer keys already in use and redraws random couple names until one is
        /// free, logging every draw through LogError. If every configured name is taken, the loop
        /// never ends.
        /// </summary>
        public string GetAviableName(List<TaskSystem> taskSystems)
        {
            List<string> CurrentName = new List<string>();
            foreach (TaskSystem item in taskSystems)
            {
                CurrentName.Add(item.CustomerKey);
                }
            string tempName = string.Empty;
            do
            {
                tempName = BasicDataConfig.coupleNames.GetRandomItem();
                Debug.LogError(tempName);
            } while (CurrentName.Contains(tempName));
            return tempName;
        }

        /// <summary>
        /// Picks an unlocked wedding outfit from the bride or groom saloon: dress and shoes for a
        /// girl, and pants, shirt and shoes for any other role. A category with no item is logged
        /// and skipped, so the list can be shorter than its categories.
        /// </summary>
        public List<string> CreateWeddingDressData(GameRoleID roleId)
        {
            List<string> dressData = new List<string>();
            if (roleId == GameRoleID.Girl)
            {
                dressData.Add("dress");
                dressData.Add("shoes");
            }
            else
            {
                dressData.Add("pants");
                dressData.Add("shirt");
                dressData.Add("shoes");
            }

            var aimType = roleId == GameRoleID.Boy ? TaskType.GroomSaloon : TaskType.BridalSaloon;
            var taskDressData = new List<string>();
            foreach (var category in dressData)
            {
                var aimItem = GetRandomDress(aimType,  category, CocoLockType.Non);
                if (aimItem==null)
                {
                    Debug.LogError(category+"---------null");
                    continue;
                }
                taskDressData.Add(aimItem);
            }


            return taskDressData;
        }

        /// <summary>
        /// Picks unlocked Bridesmaids or BestMan items per category. Unlike the wedding outfit,
        /// whatever GetRandomDress returns is added without a null check.
        /// </summary>
        public List<string> CreateSecondaryDressData(GameRoleID roleId)
        {

            List<string> dressData = new List<string>();

            TaskType aimType = roleId == GameRoleID.Boy ? TaskType.BestMan: TaskType.Bridesmaids;

            if (roleId == GameRoleID.Girl)
            {
                dressData.Add(GetRandomDress(aimType, "shoes", CocoLockType.Non));
                dressData.Add(GetRandomDress(aimType, "dress", CocoLockType.Non));
            }
            else
            {
                dressData.Add(GetRandomDress(aimType, "shoes", CocoLockType.Non));
                dressData.Add(GetRandomDress(aimType, "pants", CocoLockType.Non));
                dressData.Add(GetRandomDress(aimType, "shirt", CocoLockType.Non));
            }
            return dressData;
        }

        /// <summary>
        /// Base layer under the wedding outfit: one random shoes item from the role config plus
        /// every id of one randomly chosen basic suit.
        /// </summary>
        public List<string> CreateBasicDressData(GameRoleID roleId)
        {
            var assetHolder = _assetControl.ConfigHolder;

            var basicDressData = new List<string>();
            if (roleId == GameRoleID.Girl)
            {
                basicDressData.Add(assetHolder.GetRoleRandomItemHolder("girl","shoes",false).id);
                basicDressData.AddRange(BasicDataConfig.BasicSuit_girl.GetRandomItem());
            }
            else
            {
                basicDressData.Add(assetHolder.GetRoleRandomItemHolder("boy", "shoes",false).id);
                basicDressData.AddRange(BasicDataConfig.BasicSuit_boy.GetRandomItem());
            }
            return basicDressData;
        }

        /// <summary>
        /// Random head and skin values; the skin category differs by gender, SkinColor for a girl
        /// and SkinColor_Boy otherwise.
        /// </summary>
        public List<GameCharacterHomeData> CreateHomeDatas(GameRoleID roleId)
        {
            if (roleId== GameRoleID.Girl)
            {
                return Singleton<HomeServer>.GetInstance().RandomHomeData(new List<HomeCategory> { HomeCategory.Head, HomeCategory.SkinColor });

            }
            return Singleton<HomeServer>.GetInstance().RandomHomeData(new List<HomeCategory> { HomeCategory.Head, HomeCategory.SkinColor_Boy});
        }

        /// <summary>
        /// Main roles get both a basic and a wedding outfit, and secondary roles get only a
        /// secondary outfit. Hair is drawn from the bride or groom saloon for both kinds, and the
        /// flag is also passed to the random makeup data.
        /// </summary>
        public GameRoleDB CreateGameRoleDB(GameRoleID roleid, bool isMainroledressData = true)
        {
            GameRoleDB gameRoleDB = GameRoleDB.CreateRoleDB(roleid);

            if (isMainroledressData)
            {
                gameRoleDB.CharacterBasicDressDatas = this.CreateBasicDressData(roleid);
                gameRoleDB.CharacterDressDatas = this.CreateWeddingDressData(roleid);
            }
                
            else
                gameRoleDB.CharacterDressDatas = this.CreateSecondaryDressData(roleid);

            gameRoleDB.CharacterHomeDatas = this.CreateHomeDatas(roleid);

            gameRoleDB.MakeUpData = Makeup.MakeupRoleData.GetRandomData(isMainroledressData);

            var targetHair = GetRandomDress(roleid == GameRoleID.Boy ? TaskType.GroomSaloon : TaskType.BridalSaloon, "hair",CocoLockType.Non);
            gameRoleDB.CharacterHairDatas = new List<string>() { targetHair };

            return gameRoleDB;
        }

        /// <summary>
        /// Builds a girl bridesmaid and a boy groomsman, both with secondary outfits, and keeps
        /// them in the temp fields until CreateTaskSystem ends.
        /// </summary>
        public GameSecondaryRoleDb CreateGameSecondaryRoleDb()
        {
            var data =new GameSecondaryRoleDb();

            data.BridesmaidData = CreateGameRoleDB(GameRoleID.Girl, false);
            data.GroomsmanData = CreateGameRoleDB(GameRoleID.Boy, false);

            _tempBestManData = data.GroomsmanData;
            _tempbridesmaidData = data.BridesmaidData;
            return data;

        }

        /// <summary>
        /// The order matters. The wedding data must be set into tempWeddingData before AddTaskData
        /// so card tasks get targets. AddTaskData and SetWeddingData both read CreateTaskNum before
        /// it is incremented, so the first customer, at count 0, gets the first scripted list and
        /// its preset values.
        /// </summary>
        public TaskSystem CreateTaskSystem(string name, DaylInfo daylData, int count)
        {
            string debugStr = "------create Task  start------";
            TaskDebug.Log(debugStr);

            TaskSystem data = new TaskSystem();
            data.CustomerKey = name;

            data.WeddingData = new WeddingSaveData();
            data.WeddingData.Init();
            tempWeddingData = data.WeddingData;

            data.CustomersRoleData = new List<GameRoleDB>();

            _tempbrideData = this.CreateGameRoleDB(GameRoleID.Girl);
            _tempbridegroomData = this.CreateGameRoleDB(GameRoleID.Boy);
            data.CustomersRoleData.Add(this._tempbrideData);
            data.CustomersRoleData.Add(this._tempbridegroomData);

            data.GameSecondaryRoleDb = CreateGameSecondaryRoleDb();

            // The integer overload of Range excludes its maximum, so the envelope index is 1, 2 or
            // 3.
            data.EnvelopeIndex = UnityEngine.Random.Range(1, 4);
            this.AddTaskData(data, daylData, count);

            List<TaskType> createTaskTypes = new List<TaskType>();
            // Reward sums 10 per normal task and 25 per bonus task. Example: two normal tasks and
            // one bonus task give 10 + 10 + 25 = 45.
            Int32 addHeardNUm=0;
            foreach (var item in data.TaskItemsList)
            {
                createTaskTypes.Add(item.TaskType);

				if(!item.TaskType.IsBounsTask())
				{
					addHeardNUm += 10;
				}
				else
				{
					addHeardNUm += 25;
				}


            }
            data.AddHeardNum = addHeardNUm;
            // Planning categories the customer did not ask for get random values, so the wedding
            // is fully filled whichever tasks were drawn.
            List<TaskType> needAddTask = new List<TaskType> { TaskType.Cake,  TaskType.Venue, TaskType.ThanksCard, TaskType.DJs };

            needAddTask.ForEach((type) =>
            {
                if (!createTaskTypes.Contains(type))
                {
                    data.WeddingData.SetRandom(type);
                }
            });

            // Runs after the SetRandom calls, so the presets for early counts override any random
            // venue.
            SetWeddingData(data.WeddingData);


            // Persisting the incremented count makes the next customer take the next scripted list
            // or, after count ten, the random path.
            _gameSaveModule.LevelData.CreateTaskNum += 1;
            _gameSaveModule.SaveState();
            debugStr = "------create Task  over------";
            TaskDebug.Log(debugStr);

            data.missionID = -1;
            _tempbridegroomData = null;
            _tempBestManData = null;
            _tempbrideData = null;
            _tempbridesmaidData = null;
            return data;

        }

        /// <summary>
        /// Presets keyed by how many tasks have already been created. Counts 0–4 and 7 fix the
        /// mini-game; all of these except 2 and 7 also fix the venue index. Every other count keeps
        /// the values from Init and SetRandom.
        /// </summary>
        public void SetWeddingData(WeddingSaveData data)
        {
            switch (_gameSaveModule.LevelData.CreateTaskNum)
            {
                case 0:
                    data.index_Venue = 1;
                    data.miniGameType = "Skip";
                    break;
                case 1:
                    data.index_Venue = 2;
                    data.miniGameType = "WeddingGuessing";
                    break;
                case 2:
                    data.miniGameType = "WeddingPhoto";
                    break;
                case 3:
                    data.index_Venue = 1;
                    data.miniGameType = "WeddingFlower";
                    break;
            case 4:
                    data.index_Venue = 3;
                    data.miniGameType = "Skip";
                    break;
                case 7:
                    data.miniGameType = "Skip";
                    break;
            default:
                break;
            }
        }

        /// <summary>
        /// Counts 0 to 10 use the fixed scripted lists; from 11 on, tasks come from the day config.
        /// daylData must then be non-null, because a null result reaches sortTaskList's loop.
        /// needRvItem is reset first so the scripted lists never draw RV items.
        /// </summary>
        public void AddTaskData(TaskSystem data,DaylInfo daylData,int count)
        {
            needRvItem = false;
            List <TaskItem> taskData = null;
            switch (_gameSaveModule.LevelData.CreateTaskNum)
            {
                case 0:
                    taskData = _1stTask();
                    break;
                case 1:
                    taskData = _2ndTask();
                    break;
                case 2:
                    taskData = _3rdTask();
                    break;
                case 3:
                    taskData = _4thTask();
                    break;
                case 4:
                    taskData = _5thTask();
                    break;
                case 5:
                    taskData = _6thTask();
                    break;
                case 6:
                    taskData = _7thTask();
                    break;
                case 7:
                    taskData = _8thTask();
                    break;
                case 8:
                    taskData = _9thTask();
                    break;
                case 9:
                    taskData = _10thTask();
                    break;
                case 10:
                    taskData = _11thTask();
                    break;

                default:
                    taskData = CreateTaskAccordingLevel(daylData,count);
                    break;
            }
            data.TaskItemsList = sortTaskList(taskData);
        }


        /// <summary>
        /// Splits tasks by IsBounsTask, keeping their order, then alternates one normal and one
        /// bonus task while both remain, with leftovers following. Example: normal A, B, C and
        /// bonus X give A, X, B, C.
        /// </summary>
        private List <TaskItem> sortTaskList(List<TaskItem> originData)
        {
            List<TaskItem> dressTaskList = new List<TaskItem>();
            List<TaskItem> bounsTaskList = new List<TaskItem>();
            foreach (var item in originData)
            {
                if (item.TaskType.IsBounsTask())
                {
                    bounsTaskList.Add(item);
                }
                else
                {
                    dressTaskList.Add(item);
                }
            }


            List<TaskItem> sortList = new List<TaskItem>();
            while (dressTaskList.Count >0 || bounsTaskList.Count>0)
            {
                if (dressTaskList.Count > 0)
                {
                    sortList.Add(dressTaskList[0]);
                    dressTaskList.RemoveAt(0);
                }
                if (bounsTaskList.Count > 0)
                {
                    sortList.Add(bounsTaskList[0]);
                    bounsTaskList.RemoveAt(0);
                }

            }
            return sortList;
        }

        /// <summary>
        /// 1
        /// </summary>
        private List<TaskItem> _1stTask()
        {
            List <TaskItem> items = new List<TaskItem>();
            TaskItem item = new TaskItem(TaskType.BridalSaloon);
            items.Add(item);

            return items;
        }

        /// <summary>
        /// 2
        /// </summary>
        private List<TaskItem> _2ndTask()
        {
            List<TaskItem> items = new List<TaskItem>();
            TaskItem item = new TaskItem(TaskType.BeautyArtist);
            items.Add(item);

            TaskItem item1 = new TaskItem(TaskType.ThanksCard);
            items.Add(item1);
            return items;
        }

        ///<summary>
        ///3rdTask
        /// </summary>
        private List<TaskItem> _3rdTask()
        {
            List<TaskItem> items = new List<TaskItem>();
            TaskItem item = new TaskItem(TaskType.GroomSaloon);
            items.Add(item);
            TaskItem item1 = new TaskItem(TaskType.Venue);
            items.Add(item1);
            TaskItem item2 = new TaskItem(TaskType.Cake);
            items.Add(item2);
            return items;
        }

        private List<TaskItem> _4thTask()
        {
            List<TaskItem> items = new List<TaskItem>();
            // Asks for the bride's earrings category; if no category with that id exists,
            // CreateDressUpTaskItem falls back to a random one.
            items.Add(CreateDressUpTaskItem(true,false, "earrings"));

            TaskItem item2 = new TaskItem(TaskType.ThanksCard);
            items.Add(item2);

            TaskItem item = new TaskItem(TaskType.BeautyArtist_boy);

            items.Add(item);

            return items;
        }


        private List<TaskItem> _5thTask()
        {
            List<TaskItem> items = new List<TaskItem>();
            items.Add(CreateDressUpTaskItem(false, false, "shoes"));

            TaskItem item = new TaskItem(TaskType.DJs);
            items.Add(item);

            var spaTask = new TaskItem(TaskType.Spa);
            items.Add(spaTask);

            return items;
        }


        private List<TaskItem> _6thTask()
        {
            List<TaskItem> items = new List<TaskItem>()
            {
                CreateDressUpTaskItem(true, false,"veil"),
                new TaskItem(TaskType.BeautyArtist)
            };

           return items;
        }


        private List<TaskItem> _7thTask()
        {
            List<TaskItem> items = new List<TaskItem>()
            {
                CreateDressUpTaskItem(true, false,"dress"),
                CreateDressUpTaskItem(false, true, "jacket"),

                new TaskItem(TaskType.Venue),
                new TaskItem(TaskType.Cake),
            };

            return items;
        }


        private List<TaskItem> _8thTask()
        {
            List<TaskItem> items = new List<TaskItem>()
            {
                new TaskItem(TaskType.ThanksCard),
                CreateDressUpTaskItem(false, false,"pants")
            };

            return items;
        }

        private List<TaskItem> _9thTask()
        {
            List<TaskItem> items = new List<TaskItem>()
            {
                CreateDressUpTaskItem(true, false,"shoes"),
                 new TaskItem(TaskType.Bridesmaids),
                new TaskItem(TaskType.DJs)
            };

            return items;
        }



        private List<TaskItem> _10thTask()
        {
            List<TaskItem> items = new List<TaskItem>()
            {
                CreateDressUpTaskItem(false, false,"jacket"),
                new TaskItem(TaskType.Venue),
                 new TaskItem(TaskType.ThanksCard),
                new TaskItem(TaskType.Cake)

            };

            return items;
        }


        private List<TaskItem> _11thTask()
        {
            List<TaskItem> items = new List<TaskItem>()
            {
                CreateMakeUpTaskItem(true, GameMakeupCategory.Hair),
                CreateMakeUpTaskItem(false, GameMakeupCategory.Beard)
            };
            return items;
        }

        /// <summary>
        /// Merges the item ids for every given lock type, logs when none are found, and returns one
        /// at random from the merged list.
        /// </summary>
        string GetRandomDress(TaskType type, string category, params CocoLockType[] lockTypes)
        {
            List<string> taskData = new List<string>();
            foreach (var lockType in lockTypes)
            {
                List<string> data = DressupItemLockTypeTool.GetTargetTypeDressItemsList(type, category, lockType);

                if (data != null && data.Count >0)
                {
                    taskData.AddRange(data);
                }
            }
            if (taskData.Count <= 0)
            {
                Debug.LogError(type + "------ error -------" + category);
            }
            return taskData.GetRandomItem();
        }

        /// <summary>
        /// Redraws until the item is not in exclude, adding RV-locked items to the pool while
        /// needRvItem is set. If every candidate is excluded, the loop never ends.
        /// </summary>
        CocoDressItemHolder GetTaskAviableTarget(TaskType type, string category, List<string> exclude)
        {
            var configHolder = _assetControl.ConfigHolder;
            string dressItem = string.Empty;
            do
            {
                if (needRvItem)
                    dressItem = GetRandomDress(type, category, CocoLockType.Non, CocoLockType.RV);
                else
                    dressItem = GetRandomDress(type, category, CocoLockType.Non);
                
            } while (exclude != null && exclude.Contains(dressItem));

            return configHolder.GetItemHolder(dressItem);
        }
		
		/// <summary>
		/// Builds a task target from a dress item id.
		/// </summary>
		/// <returns>The target item.</returns>
		/// <param name="targetItem">Target item.</param>
		TaskTargetItem CreateDressTargetItem(string targetItem)
		{
			// An id with no holder in the config yields null instead of a target.
			var configHolder = _assetControl.ConfigHolder;
			var dressData = configHolder.GetItemHolder(targetItem);
			if (dressData != null)
			{
                return dressItemToTargetItem(dressData);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Redraws makeup items of the category until MakeupDataDisable accepts one: not excluded
		/// and not locked. exclude must be non-null, and the loop never ends if no item qualifies.
		/// </summary>
		TaskTargetItem GetMakeUpAviableTarget(GameMakeupData makeupData,  GameMakeupCategory category, List<MakeupRoleItemData> exclude)
		{
			var targetItem = new TaskTargetItem();
            MakeupRoleItemData roleData = null;
			do
			{
                roleData = makeupData.GetMakeupItemList(category).GetRandomItem();
			}
			while(MakeupDataDisable(roleData,exclude));

            targetItem.TargetItem = roleData.GetItemOnlyId();
            targetItem.IconName =   roleData.GetIconPath();

            return targetItem;
		}

        /// <summary>
        /// An item is rejected when its category and index match any excluded entry, or when its
        /// lock type is anything other than Non.
        /// </summary>
        bool MakeupDataDisable(MakeupRoleItemData Data, List<MakeupRoleItemData> exclude)
        {
            bool notFit = false;
            for (int i = 0; i < exclude.Count; i++)
            {
                if (Data.category == exclude[i].category && Data.index == exclude[i].index)
                    notFit = true;
            }

            CocoLockType lockType = GameMakeupData.ItemLockType(Data.category, Data.index);
            return notFit||lockType != CocoLockType.Non;
        }


        /// <summary>
        /// The icon and material names are the first sprite holder's asset paths with the extension
        /// removed. Example: "icons/dress_01.png" becomes "icons/dress_01". The holder must have at
        /// least one sprite holder.
        /// </summary>
        TaskTargetItem dressItemToTargetItem(CocoDressItemHolder dressData)
        {
            var targetItem = new TaskTargetItem();

            string iconName = dressData.spriteHolders[0].assetPath;

            iconName = iconName.Substring(0, iconName.Length - Path.GetExtension(iconName).Length);
            targetItem.IconName = iconName;


            var materialHolder = dressData.spriteHolders[0].materialHolder;
            if (materialHolder != null)
            {
                iconName = materialHolder.assetPath;
                iconName = iconName.Substring(0, iconName.Length - Path.GetExtension(iconName).Length);
                targetItem.IconMaterial = iconName;
            }

            targetItem.TargetItem = dressData.id;
            targetItem.ExtraSprite = true;
            return targetItem;
        }

        #region ================== Intro ==================

        /// <summary>
        /// Fixed intro looks with hard-coded item ids. Both skin categories are set to 0, which
        /// relies on CreateRoleDB providing a non-null home data list to add to.
        /// </summary>
        public GameRoleDB createIntroBrideGameRoleDb()
        {
            GameRoleDB gameRoleDB = GameRoleDB.CreateRoleDB(GameRoleID.Girl);
            gameRoleDB.CharacterDressDatas = new List<string>() { "bride_dress_006_01", "bride_shoes_002_01" };

            gameRoleDB.CharacterHomeDatas.Add(new GameCharacterHomeData(HomeCategory.SkinColor, 0));
            gameRoleDB.CharacterHomeDatas.Add(new GameCharacterHomeData(HomeCategory.SkinColor_Boy, 0));
            gameRoleDB.CharacterHairDatas = new List<string>() { "bride_hair_004_001" };
            return gameRoleDB;

        }

        public GameRoleDB createIntroGroomGameRoleDb()
        {
            GameRoleDB gameRoleDB= GameRoleDB.CreateRoleDB(GameRoleID.Boy);

            gameRoleDB.CharacterDressDatas = new List<string>() { "bridegroom_shirt_009", "bridegroom_pants_008_01", "bridegroom_shoes_008_01","bridegroom_tie_006_01" };

            gameRoleDB.CharacterHomeDatas.Add(new GameCharacterHomeData(HomeCategory.SkinColor, 0));
            gameRoleDB.CharacterHomeDatas.Add(new GameCharacterHomeData(HomeCategory.SkinColor_Boy, 0));
            gameRoleDB.CharacterHairDatas = new List<string>() { "boy_hair_003_001" };
            return gameRoleDB;
        }
        #endregion


        /// <summary>
        /// Returns null for zero or less. Any count of one or more yields exactly one spa task; the
        /// gender is the random draw for one and its opposite for larger counts.
        /// </summary>
        public List<TaskItem> CreateSpaTask(int taskNum)
        {
            if (taskNum <= 0)
            {
                return null;
            }
            List<TaskItem> tasks = new List<TaskItem>();
            var isGirl = CCRandom.Bool;
            if (taskNum == 1)
            {
                tasks.Add(CreateSpaTaskitem(isGirl));
            }
            else
            {
                tasks.Add(CreateSpaTaskitem(!isGirl));
            }
            return tasks;
        }

        /// <summary>
        /// One target: a random spa category of the gender, used for both the icon name and the
        /// target name.
        /// </summary>
        TaskItem CreateSpaTaskitem(bool isGirl)
        {
            TaskItem task = new TaskItem(isGirl ? TaskType.Spa : TaskType.Spa_boy);
            var categorys = isGirl ? SpaData.girl_Category : SpaData.boy_Category;
            var aimCategory = categorys.GetRandomItem();

            TaskTargetItem item = new TaskTargetItem();
            item.IconName = aimCategory.GetTaskSpriteName();
            item.TargetItem = aimCategory.GetTypeName();
            task.TaskTargetItems.Add(item);
            TaskDebug.Log(task.TaskType + "---------" + task.TaskTargetItems[0].TargetItem);
            return task;
        }

        /// <summary>
        /// Returns null for zero or less, one task of random gender for one, and one task per
        /// gender for two or more, so at most two tasks.
        /// </summary>
        public List<TaskItem> CreateDressUpTask(int taskNum)
        {
            if (taskNum <= 0)
            {
                return null;
            }
            List<TaskItem> tasks = new List<TaskItem>();
            var isGirl = CCRandom.Bool;
            if (taskNum == 1)
            {
                tasks.Add(CreateDressUpTaskItem(isGirl,false));
            }
            else
            {
                tasks.Add(CreateDressUpTaskItem(isGirl, false));
                tasks.Add(CreateDressUpTaskItem(!isGirl, false));
            }
            return tasks;
        }

        /// <summary>
        /// Same rules as CreateDressUpTask, but the tasks are Bridesmaids or BestMan.
        /// </summary>
        public List<TaskItem> CreateSecondryDressUpTask(int taskNum)
        {
            if (taskNum <= 0)
            {
                return null;
            }

            List<TaskItem> tasks = new List<TaskItem>();
            var isGirl = CCRandom.Bool;
            if (taskNum == 1)
            {
                tasks.Add(CreateDressUpTaskItem(isGirl, true));
            }
            else
            {
                tasks.Add(CreateDressUpTaskItem(isGirl, true));
                tasks.Add(CreateDressUpTaskItem(!isGirl, true));
            }
            return tasks;
        }

        /// <summary>
        /// The target is a whole dress category, not an item. A named category is matched by
        /// CategoryID; a missing or unmatched name falls back to a random category of that gender
        /// and kind.
        /// </summary>
        TaskItem CreateDressUpTaskItem(bool isGirl,bool secondary, string aimCategory = null)
        {
            TaskItem task;
            if (secondary)
            {
                task = new TaskItem(isGirl ? TaskType.Bridesmaids : TaskType.BestMan);
            }
            else
            {
                task = new TaskItem(isGirl ? TaskType.BridalSaloon : TaskType.GroomSaloon);
            }
            GameDressupData dressupData = new GameDressupData();
            var categorys = isGirl ? dressupData.GetCategoryDataList(Game.Dressup.RoleGender.Female, secondary) : dressupData.GetCategoryDataList(Game.Dressup.RoleGender.Male, secondary);
            GameDressupCategoryData  aim =null;
            if (!string.IsNullOrEmpty(aimCategory))
            {
                aim = categorys.Find((category)=> { return category.CategoryID.Equals(aimCategory); });
            }
                
            if (aim==null)
            {
                aim = categorys.GetRandomItem();
            }
            TaskTargetItem item = new TaskTargetItem();
            item.TargetItem = aim.CategoryID;
            item.IconName = BasicDataConfig.GetDUCategorySpritePath(isGirl,secondary,aim.CategoryID);
            task.TaskTargetItems.Add(item);
            return task;
        }

        /// <summary>
        /// Returns null for zero or less, one random-gender task for one, and both genders for two
        /// or more.
        /// </summary>
        private List<TaskItem> CreateMakeUpTask(int taskNum)
        {
            if (taskNum <= 0)
            {
                return null;
            }
            List<TaskItem> tasks = new List<TaskItem>();
            var isGirl = CCRandom.Bool;
            if (taskNum == 1)
            {
                tasks.Add(CreateMakeUpTaskItem(isGirl));
            }
            else
            {
                tasks.Add(CreateMakeUpTaskItem(isGirl));
                tasks.Add(CreateMakeUpTaskItem(!isGirl));
            }
            return tasks;
        }
        
        /// <summary>
        /// Girl tasks use BeautyArtist and other roles use BeautyArtist_boy. None, or a category
        /// absent from the list, means a random category; the target text is the enum name.
        /// </summary>
        TaskItem CreateMakeUpTaskItem(bool isGirl,GameMakeupCategory aimCategory=GameMakeupCategory.None)
        {
            TaskItem task =  new TaskItem(isGirl? TaskType.BeautyArtist : TaskType.BeautyArtist_boy);
            GameMakeupData makeupData = new GameMakeupData();
            var categorys = isGirl ? makeupData.GetGirlCategoryList() : makeupData.GetBoyCategoryList();
            GameMakeupCategoryData  aim=null;

            if (aimCategory!= GameMakeupCategory.None)
            {
                aim = categorys.Find((value)=> { return value.Category == aimCategory; });
            }

            if (aim==null)
            {
                aim = categorys.GetRandomItem();
            }
            TaskTargetItem item = new TaskTargetItem();
            item.TargetItem = aim.Category.ToString();
            item.IconName = BasicDataConfig.GetMUCategoryPath(isGirl,aim.Category);

            task.TaskTargetItems.Add(item);
            return task;
        }

        /// <summary>
        /// Types other than these four return a task with no targets.
        /// </summary>
        TaskItem CreatePopupTypeTaskItem(TaskType type)
        {
            TaskItem task = new TaskItem(type);
            // The planning targets come from the wedding task table; the card target is one of
            // this wedding's card options.
            switch (type)
            {
                case TaskType.Cake:
                    task.TaskTargetItems.Add(WeddingTaskConfigData.CreateCakeItem());
                    break;
                case TaskType.DJs:
                    task.TaskTargetItems.Add(WeddingTaskConfigData.CreateDJItem());
                    break;
                case TaskType.Venue:
                    task.TaskTargetItems.Add(WeddingTaskConfigData.CreateVenueItem());
                    break;
                case TaskType.ThanksCard:
                    if (tempWeddingData != null)
                        task.TaskTargetItems.Add(WeddingTaskConfigData.CreateCardItem(tempWeddingData.cardIndexArray));
                    break;
            }
            return task;
        }

        /// <summary>
        /// Returns null without a day config. For each chosen type, an RV roll is made: Range(1,
        /// 101) yields 1–100, and the item needs a roll below RVprobability. Example: 30 passes on
        /// 1–29, a 29% chance.
        /// </summary>
        public List<TaskItem> CreateTaskAccordingLevel(DaylInfo data,int count)
        {
            if (data==null)
            {
                return null;
            }

            int taskNum = count;

            List<TaskItem> tasks = new List<TaskItem>();
            var typeList = GetRandomTaskTypes(data.TaskWeight,taskNum);
            foreach (var type in typeList)
            {
                needRvItem = UnityEngine.Random.Range(1, 101) < data.RVprobability;
                
                tasks.Add(CreateTaskItem(type));
                needRvItem = false;

            }

            return tasks;
        }

        /// <summary>
        /// Draws an optional bonus first, then draws distinct normal types by weight until the
        /// count is reached, and appends the bonus last. Example: count 3 with Cake drawn gives
        /// three normal types plus Cake. The weights must give at least count distinct types a
        /// non-zero chance, or the loop never ends.
        /// </summary>
        public List <TaskType> GetRandomTaskTypes(List<int> weight,int count)
        {
            int num = count;
            TaskType extraBouns = TaskType.None;
            if (PurchaseFullVersion)
            {
                var index = GetWeightIndex(_BounWeight);
                if (index<2)
                {
                    extraBouns = bounsTaskTypes[index];
                }
                
            }
            else
            {
                var index = GetWeightIndex(_NormalBounWeight);
                extraBouns = bounsTaskTypes[index];
            }
            if (num >= MaxTaskNum)
            {
                extraBouns = TaskType.None;
            }
            if (extraBouns!=TaskType.None)
            {
                // Example: with a bonus, a count of 4 stays 4 and the total becomes 5; a count of
                // 5 already had its bonus cleared above.
                num = Mathf.Min(num, MaxTaskNum - 1);
            }
            List<TaskType>  taskTypes = new List<TaskType>();
            do
            {
                int aimIndex = GetWeightIndex(weight);
                var aimType = NormalTaskTypes[aimIndex];
                if (!taskTypes.Contains(aimType))
                {
                    taskTypes.Add(aimType);
                }
                   
            } while (taskTypes.Count < num);
            if (extraBouns != TaskType.None)
            {
                taskTypes.Add(extraBouns);
            }

            return taskTypes;
        }

        /// <summary>
        /// Picks 2–5 tasks. Main dress, secondary dress and makeup each take 0–2, capped by what is
        /// left, and the rest become distinct planning tasks, at most four. Example: a total of 5
        /// with all three groups rolling 0 gives 4 planning tasks, so only 4 tasks.
        /// </summary>
        public List<TaskItem> CreateBasicTask()
        {
            int taskNum =  UnityEngine.Random.Range(2, 6);
			List<TaskItem> tasks = new List<TaskItem>();
            var dressUpNum = 0;
            var tempTask = UnityEngine.Mathf.Min(UnityEngine.Random.Range(0, 3), taskNum - dressUpNum);

            var dressupTasks = CreateDressUpTask(tempTask);
            if (dressupTasks!=null)
            {
                tasks.AddRange(dressupTasks);
            }
            dressUpNum += tempTask;
            tempTask = UnityEngine.Mathf.Min(UnityEngine.Random.Range(0, 3), taskNum - dressUpNum);
            dressupTasks = CreateSecondryDressUpTask(tempTask);
            if (dressupTasks != null)
            {
                tasks.AddRange(dressupTasks);
            }
            dressUpNum += tempTask;

            tempTask = UnityEngine.Mathf.Min(UnityEngine.Random.Range(0, 3), taskNum - dressUpNum);
            dressupTasks = CreateMakeUpTask(tempTask);
            if (dressupTasks != null)
            {
                tasks.AddRange(dressupTasks);
            }
            dressUpNum += tempTask;

			var tempData = new List<TaskType> ()
			{
				TaskType.Cake,
				TaskType.DJs,
				TaskType.ThanksCard,
				TaskType.Venue				
			} ;
			int addNUmber  = UnityEngine.Mathf.Min (4, taskNum - dressUpNum);
			for (int i = 0; i < addNUmber; i++) 
			{
				// Removing the chosen type keeps the planning tasks distinct.
				var index = UnityEngine.Random.Range (0, tempData.Count);
				tasks.Add (CreatePopupTypeTaskItem(tempData[index]));
				tempData.RemoveAt (index);
			}
            // A card task made without wedding data has no target, so only the first target, if any, is logged.
            foreach (var item in tasks)
            {
                TaskDebug.Log(item.TaskType + "---------" + (item.TaskTargetItems.Count > 0 ? item.TaskTargetItems[0].TargetItem : string.Empty));
            }
            return tasks;
        }

        /// <summary>
        /// Maps a type to a freshly generated task. Spa and Spa_boy both pick a random gender
        /// regardless of which was asked, and other types return null.
        /// </summary>
        public TaskItem CreateTaskItem(TaskType type)
        {
            switch (type)
            {
                case TaskType.BeautyArtist:

                    return CreateMakeUpTaskItem(true);

                case TaskType.BeautyArtist_boy:
                    return CreateMakeUpTaskItem(false);

                case TaskType.BestMan:

                    return CreateDressUpTaskItem(false, true, null);

                case TaskType.Bridesmaids:

                    return CreateDressUpTaskItem(true, true, null);

                case TaskType.BridalSaloon:

                    return CreateDressUpTaskItem(true, false, null);

                case TaskType.GroomSaloon:

                    return CreateDressUpTaskItem(false, false, null);

                case TaskType.Cake:

                    return CreatePopupTypeTaskItem(TaskType.Cake);

                case TaskType.DJs:

                    return CreatePopupTypeTaskItem(TaskType.DJs);

                case TaskType.ThanksCard:

                    return CreatePopupTypeTaskItem(TaskType.ThanksCard);

                case TaskType.Venue:

                    return CreatePopupTypeTaskItem(TaskType.Venue);
                case TaskType.Spa:
                case TaskType.Spa_boy:

                    return CreateSpaTaskitem(CCRandom.Bool);
				default:
					return null;
            }
        }

        /// <summary>
        /// The logging loop reads each task's first target, so every type in the list must map to a
        /// task that has at least one target.
        /// </summary>
        public List<TaskItem> CreateTestTaskList(List<TaskType> list)
        {
            List<TaskItem> taskList = new List<TaskItem>();
            foreach (var item in list)
            {
                taskList.Add(CreateTaskItem(item));
            }

            foreach (var item in taskList)
            {
                TaskDebug.Log(item.TaskType + "---------" + item.TaskTargetItems[0].TargetItem);
            }
            return taskList;
        }

        /// <summary>
        /// Roulette pick: it sums the weights, rolls 1..total, and returns the first index whose
        /// running sum reaches the roll. Example: {60, 40} gives 0 for rolls 1–60 and 1 for 61–100.
        /// A zero weight is never chosen, and an all-zero or empty list falls through to 0.
        /// </summary>
        public int GetWeightIndex(List<int> weight)
        {
            int totalNum = 0;
            weight.ForEach((value)=> 
            {
                totalNum += value;
            });
            int randomNum = UnityEngine.Random.Range(1, totalNum + 1);
            int tempNum = 0;
            int index=0;
            for (int i = 0; i < weight.Count; i++)
            {
                tempNum += weight[i];
                if (randomNum <= tempNum)
                {
                    index = i;
                    break;
                }
                
            }
            return index;
        }
	}
}
