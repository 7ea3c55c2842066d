/*
 * Runs the cake-decorating popup for one cake type. Category buttons choose which part of the cake
 * to edit, item buttons write a choice into CakeData, and a separate 3D cake view redraws that
 * part and is shown through a render texture. SetCakeData must run before Start, which Create
 * ensures. When the current task's cake target matches this cake type, each choice is written to
 * the task and reported through UseSignal. OK, Close and Back all save the cake data to the task
 * and slide the popup out; Back then opens the cake selection view instead of calling
 * OnCloseAction.
 */
using ZenmeNia;
using Game.Task;
using Game.Wedding;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Game.Cake
{
	public class WeddingCakePopup : GameBackView
	{
		[SerializeField]
		private GameObject m_ScaleRoot;

		[SerializeField]
		private GameObject m_CategoryRoot;

		[SerializeField]
		private GameObject m_ItemRoot;

		[SerializeField]
		private GameObject m_SelectSign;

		[SerializeField]
		private GameUIScaleButton m_ButtonOK;

		[SerializeField]
		private CocoUINormalButton m_ButtonClose;

		[SerializeField]
		private CocoUINormalButton m_ButtonBack;

		[SerializeField]
		private RawImage m_RawImageCake;

		[SerializeField]
		private Collider m_RotateCollider;

		[SerializeField]
		private CakeRotateButton m_RotateButton;

		[SerializeField]
		private TaskTipControl m_TaskTip;

		private CakeCategoryButton m_SelectCategoryButton;

		private CakeItemButton m_SelectItemButton;

		public Action<bool> OnCloseAction;

		private List<CakeItemButton> m_ItemButtonList;

		private CakeConfigData m_ConfigData;

		private CakeData m_CakeData;

		private WeddingCakeView m_CakeView;

		private bool m_GoBack;

		private bool m_InHide;

		private bool _clickOk;

		/// <summary>
		/// True only once Show's tween has found that the task's cake target is this cake type;
		/// item clicks report to the task only then.
		/// </summary>
		private bool m_TaskEnable;

		[Inject]
		public GameTaskManager TaskManager
		{
			get;
			set;
		}

		[Inject]
		public UseItemSignal UseSignal
		{
			get;
			set;
		}

		[Inject]
		public TaskRecordModel TaskModule
		{
			get;
			set;
		}

		[Inject]
		public TargetItemUsedSignal TargetItemUsedSignal
		{
			get;
			set;
		}

		public static WeddingCakePopup Create(CakeData cakeData, Transform parent)
		{
			// The type is padded to two digits, so type 3 loads the prefab named
			// wedding_popup_cake_03.
			string resName = string.Format("wedding_popup_cake_{0:D2}", cakeData.type);

			WeddingCakePopup weddingCakePopup = CocoLoad.Instantiate<WeddingCakePopup>(resName, parent, CocoLoad.TransStayOption.Local);
			weddingCakePopup.SetCakeData(cakeData);
			return weddingCakePopup;
		}

		public void SetCakeData(CakeData cakeData)
		{
			this.m_CakeData = cakeData;
			this.m_CakeData.randomEnable = false;
		}

		protected override void AddListeners()
		{
			base.AddListeners();
			this.TargetItemUsedSignal.AddListener(new Action(this.PlayOkButton));
		}

		protected override void RemoveListeners()
		{
			base.RemoveListeners();
			this.TargetItemUsedSignal.RemoveListener(new Action(this.PlayOkButton));
		}

		private void PlayOkButton()
		{
			if (this.m_ButtonOK != null)
			{
				this.m_ButtonOK.PlayWithEffect();
			}
		}

		protected override void Start()
		{
			base.Start();

			m_ButtonClose.OnClickEvent += new Action<CocoUINormalButton>(this.OnCloseClick);
			m_ButtonOK.OnClickEvent += new Action<CocoUINormalButton>(this.OnOKClick);
			m_ButtonBack.OnClickEvent += new Action<CocoUINormalButton>(this.OnBackClick);
			m_ButtonOK.gameObject.SetActive(false);
			this.m_ConfigData = new CakeConfigData();
			// GetComponentsInChildren skips inactive objects by default, so only buttons active at
			// Start are collected.
			this.m_ItemButtonList = new List<CakeItemButton>(this.m_ItemRoot.GetComponentsInChildren<CakeItemButton>());
			CakeCategoryButton[] componentsInChildren = this.m_CategoryRoot.GetComponentsInChildren<CakeCategoryButton>();
			CakeCategoryButton[] array = componentsInChildren;
			for (int i = 0; i < array.Length; i++)
			{
				CakeCategoryButton cakeCategoryButton = array[i];
				cakeCategoryButton.OnClickAction = new Action<CakeCategoryButton>(this.OnCategoryClick);
				// The first category button active in the hierarchy becomes selected. At least one
				// must be active, since its Category is read right after the loop.
				if (cakeCategoryButton.gameObject.activeInHierarchy && this.m_SelectCategoryButton == null)
				{
					this.m_SelectCategoryButton = cakeCategoryButton;
					this.m_SelectCategoryButton.SetSelectedEnable(true);
				}
			}
			this.InitItem(this.m_SelectCategoryButton.Category);
			this.LoadCake();
			this.Show();
		}

		private void Show()
		{
			// Starts 768 units below and slides to 0 over 0.4 seconds; the task tip is checked
			// only after the slide finishes.
			m_ScaleRoot.transform.SetLocal_Y(-768f);

			LeanTween.moveLocalY(this.m_ScaleRoot, 0f, 0.4f).setOnComplete(delegate
			{
				Game.Task.TaskItem curSelectTask = TaskModule.CurSelectTask.GetTaskItem(TaskType.Cake);
				// Only the first target item decides whether this cake type is the task's cake; a
				// scripted Cake task has no target, and then the tip stays off.
				if (curSelectTask == null || curSelectTask.TaskTargetItems.Count == 0) return;
				Game.Task.TaskTargetItem taskTargetItem = curSelectTask.TaskTargetItems[0];
				int shopIndex = WeddingTaskConfigData.GetShopIndex(taskTargetItem.TargetItem);
				if (this.m_CakeData.type == shopIndex)
				{
					this.m_TaskTip.ShowTip(curSelectTask);
					this.m_TaskEnable = true;
				}
			});
		}

		private void Hide()
		{
			if (this.m_InHide)
			{
				return;
			}
			this.m_InHide = true;
			LeanTween.cancel(base.gameObject);
			LeanTween.moveLocalY(this.m_ScaleRoot, -800f, 0.4f).setOnComplete(delegate
			{
				// The camera is detached from the render texture before the texture is destroyed.
				this.m_CakeView.Camere.targetTexture = null;
				Destroy(this.m_RawImageCake.texture);
				if (this.m_GoBack)
				{
					Destroy(base.gameObject);
					Destroy(this.m_CakeView.gameObject);
					// Destroy is deferred to the end of the frame, so this transform's parent is
					// still valid here. The new selection view inherits OnCloseAction.
					WeddingSelectCakeView weddingSelectCakeView = WeddingSelectCakeView.Create(base.transform.parent);
					weddingSelectCakeView.OnCloseAction += this.OnCloseAction;
				}
				else
				{
					if (this.OnCloseAction != null)
					{
						this.OnCloseAction(this._clickOk);
					}
					Destroy(base.gameObject);
					Destroy(this.m_CakeView.gameObject);
				}
			});
		}

		protected override void OnBackButtonClick()
		{
			base.OnBackButtonClick();
			// The hardware back path passes a null button, which OnCloseClick never reads.
			this.OnBackClick(null);
		}

		private void InitItem(CakeCategory category)
		{
			this.m_SelectItemButton = null;
			this.m_SelectSign.gameObject.SetActive(false);
			// Buttons beyond the item count are hidden, and items beyond the button count are not
			// shown: 5 items and 8 buttons show buttons 0 to 4. The select sign appears only if a
			// shown button's Index equals the stored index for this category.
			List<int> itemList = this.m_ConfigData.GetItemList(this.m_CakeData.type, category);
			int count = itemList.Count;
			int index = this.m_CakeData.GetIndex(category);
			int count2 = this.m_ItemButtonList.Count;
			for (int i = 0; i < count2; i++)
			{
				CakeItemButton cakeItemButton = this.m_ItemButtonList[i];
				if (i >= count)
				{
					cakeItemButton.gameObject.SetActive(false);
				}
				else
				{
					cakeItemButton.gameObject.SetActive(true);
					cakeItemButton.OnClickAction = new Action<CakeItemButton>(this.OnItemClick);
					cakeItemButton.SetInfo(category, itemList[i]);
					if (cakeItemButton.Index == index)
					{
						this.m_SelectItemButton = cakeItemButton;
						this.m_SelectSign.transform.position = cakeItemButton.transform.position;
						this.m_SelectSign.gameObject.SetActive(true);
					}
				}
			}
		}

		private void OnCategoryClick(CakeCategoryButton categoryButton)
		{
			if (this.m_SelectCategoryButton == categoryButton)
			{
				return;
			}
			if (this.m_SelectCategoryButton != null)
			{
				this.m_SelectCategoryButton.SetSelectedEnable(false);
			}
			this.m_SelectCategoryButton = categoryButton;
			this.m_SelectCategoryButton.SetSelectedEnable(true);
			this.m_SelectSign.gameObject.SetActive(false);
			this.InitItem(categoryButton.Category);
		}

		private void OnItemClick(CakeItemButton item)
		{
			// Any item click shows OK, including one that clears a choice.
			this.m_ButtonOK.gameObject.SetActive(true);
			// Clicking the selected item again clears the category to index 0. Shape is excluded,
			// so a shape choice can only be replaced, never cleared.
			if (this.m_SelectItemButton == item && this.m_SelectCategoryButton.Category != CakeCategory.Shape)
			{
				this.m_CakeData.SetIndex(this.m_SelectCategoryButton.Category, 0);
				this.UpdateCake(this.m_SelectCategoryButton.Category);
				this.m_SelectItemButton = null;
				this.m_SelectSign.gameObject.SetActive(false);
				if (this.m_TaskEnable)
				{
					TaskManager.TaskRecordModel.CurSelectTask.WeddingData.cakeData = this.m_CakeData;
					UseSignal.Dispatch(TaskType.Cake, "itemcancel");
				}
				return;
			}
			this.m_SelectItemButton = item;
			this.m_SelectSign.transform.position = item.transform.position;
			this.m_SelectSign.gameObject.SetActive(true);
			this.m_CakeData.SetIndex(this.m_SelectCategoryButton.Category, this.m_SelectItemButton.Index);
			this.UpdateCake(this.m_SelectCategoryButton.Category);
			if (this.m_TaskEnable)
			{
				this.TaskManager.TaskRecordModel.CurSelectTask.WeddingData.cakeData = this.m_CakeData;
				this.UseSignal.Dispatch(TaskType.Cake, WeddingTaskConfigData.GetTaskCakeID(this.m_CakeData.type, this.m_SelectCategoryButton.Category, this.m_SelectItemButton.Index));
			}
		}

		private void UpdateCake(CakeCategory category)
		{
			switch (category)
			{
			case CakeCategory.Shape:
				// A shape change rebuilds the whole cake control, while other categories update
				// one part of the existing one.
				this.m_CakeView.LoadCake(this.m_CakeData);
				break;
			case CakeCategory.Color:
				this.m_CakeView.Cake.UpdateColor();
				break;
			case CakeCategory.Decoration_2D:
				this.m_CakeView.Cake.Update2D();
				break;
			case CakeCategory.Decoration_3D:
				this.m_CakeView.Cake.Update3D();
				break;
			case CakeCategory.Ribbon:
				this.m_CakeView.Cake.UpdateRibbon();
				break;
			case CakeCategory.Top:
				this.m_CakeView.Cake.UpdateTop();
				break;
			}

			// Runs after the switch, so after a shape change the effect plays on the newly created
			// cake control.
			this.m_CakeView.Cake.PlayEffect(category);
		}

		private void OnOKClick(CocoUINormalButton button)
		{
			// The task is completed before the cake data is stored on it. _clickOk is set before
			// Hide so the close callback reads true.
			this.TaskManager.CompleteTask(TaskType.Cake);
			this.TaskManager.TaskRecordModel.CurSelectTask.WeddingData.cakeData = this.m_CakeData;
			this._clickOk = true;
			this.Hide();
		}

		private void OnCloseClick(CocoUINormalButton button)
		{
			this.TaskManager.TaskRecordModel.CurSelectTask.WeddingData.cakeData = this.m_CakeData;
			this.Hide();
		}

		private void OnBackClick(CocoUINormalButton button)
		{
			// Must be set before Hide runs, since the slide-out's completion reads it to pick the
			// back path.
			this.m_GoBack = true;
			this.OnCloseClick(button);
		}

		protected override void OnUnRegister()
		{
			// Saves the task record, which holds the cake data stored by the click handlers.
			TaskManager.TaskRecordModel.SaveCurTask();
			base.OnUnRegister();
		}

		private void LoadCake()
		{
			this.m_CakeView = WeddingCakeView.Create();
			this.m_CakeView.LoadCake(this.m_CakeData);
			this.m_CakeView.RotateControl.SetRotateCollider(this.m_RotateCollider, this.m_RotateButton);
			// A 600x960 render texture with a 24-bit depth buffer: the cake camera draws into it
			// and the popup's raw image shows it, and Hide destroys it.
			RenderTexture renderTexture = new RenderTexture(600, 960, 24);
			this.m_CakeView.Camere.targetTexture = renderTexture;
			this.m_RawImageCake.texture = renderTexture;
		}
	}
}
