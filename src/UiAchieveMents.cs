/*
 * Fills a scroll menu with one row per achievement once the user's achievement list reports ready,
 * and shows a detail dialog when a row's button is clicked. Update polls GameSettings every frame;
 * the first ready frame removes the loading gear, takes the group list and builds the rows. Each
 * row stores its group and entry indices in an AchieveMentIndex so the click handler can find the
 * same entry again. The close button tears the menu down through GameSettings.
 */
using UnityEngine;

/// <summary>
/// Group index and entry index of one row's achievement within the achievement group list.
/// </summary>
public class AchieveMentIndex : UiItemUserData
{
	public int _MainIndex;
	public int _SubIndex;
}

public class UiAchieveMents : UiInterface 
{
	
	private UiAchieveMentsMenu mMenu; 
	
	private System.Collections.Generic.List<UserAchieveMents.AchievementGroup> _AchGroup;
	
	public override void Initialize()
	{
		base.Initialize();
		
		mMenu = GetComponent<UiAchieveMentsMenu>();
		
	}
	
	public override void Update()
	{
		base.Update();
		
		// _AchGroup stays null until the list is taken, so this block runs on the first ready
		// frame only.
		if(GameSettings.pInstance.pUserAchievement.IsAchieveMentListReady && _AchGroup==null)
		{
			GameSettings.pInstance.DestroyLoadingGear();
			_AchGroup = new System.Collections.Generic.List<UserAchieveMents.AchievementGroup>();
			_AchGroup = GameSettings.pInstance.pUserAchievement._AchGrp;
			ProcessAchieveMentList();
		}
	}
	
	public void ProcessAchieveMentList()
	{
		// Looks the menu up again in case this runs before Initialize has cached it.
		if(mMenu == null)
		{
			mMenu = GetComponent<UiAchieveMentsMenu>();	
		}
		
		for(int i=0;i<_AchGroup.Count;i++)
		{
			for(int j=0;j<_AchGroup[i]._Info.Length;j++)
			{
				// Entries not flagged as achievements get no row, so row positions can differ from
				// (i, j); the stored indices keep the click lookup exact.
				if(_AchGroup[i]._Info[j]._IsOfTypeAchievement)
				{
					UiItem newUiItem = DuplicateItem("TemplateName");
					newUiItem.FindChildItem("TxtAchieveMent").SetText(	StringTable.GetStringData(_AchGroup[i]._Info[j]._AchievementTextID,
						_AchGroup[i]._Info[j]._AchievementTitleName));
					newUiItem.SetName("AchieveMentName_" + _AchGroup[i]._Info[j]._AchievementTitleName);
					
					UiItem achmentPic = newUiItem.FindChildItem("AchieveMentPic");
					// The picture marks completion: it is visible only for completed achievements.
					if(_AchGroup[i]._Info[j]._IsAchievementCompleted)
					{
						achmentPic.SetVisibility(true);
					}
					else
					{
						achmentPic.SetVisibility(false);
					}
					AchieveMentIndex achieveMentValues = new AchieveMentIndex();
					achieveMentValues._MainIndex = i;
					achieveMentValues._SubIndex = j;
					newUiItem.SetUserData(achieveMentValues);
					newUiItem.SetVisibility(true);
					newUiItem.SetInteractive(true);
					mMenu.AddItem(newUiItem);
				}	
			}
		}
	}
	
	public override void ProcessClicked(UiItem inItem)
	{
		base.ProcessClicked(inItem);
		
		string achievementClicked = inItem.GetName();
		
		if (achievementClicked == "BtnAchieveMent")
		{
			// The clicked button is a child of the row, so the indices are read from its parent's
			// user data.
			AchieveMentIndex achIndex =  inItem.GetParentItem().GetUserData() as AchieveMentIndex;
			string achmentDesc = StringTable.GetStringData(_AchGroup[achIndex._MainIndex]._Info[achIndex._SubIndex]._AchievementDescTextID,
				_AchGroup[achIndex._MainIndex]._Info[achIndex._SubIndex]._AchievementDesc);
			string achmentTitle = StringTable.GetStringData(_AchGroup[achIndex._MainIndex]._Info[achIndex._SubIndex]._AchievementTextID,
				_AchGroup[achIndex._MainIndex]._Info[achIndex._SubIndex]._AchievementTitleName);
			bool isCompleted = _AchGroup[achIndex._MainIndex]._Info[achIndex._SubIndex]._IsAchievementCompleted;
			// Passes OnOkClick and this object with the dialog; OnOkClick below destroys the
			// dialog.
			GameSettings.pInstance.ShowAchievementDB(achmentDesc,achmentTitle,isCompleted,
				"OnOkClick",gameObject);
		}
		if (achievementClicked == "BtnClose")
		{		 
			GameSettings.pInstance.DestroyUserAchieveMentsMenu();
		}
	}
	
	void OnOkClick()
	{
		GameSettings.pInstance.DestroyAchievementDB(null);	
	}
	
	
	
	
}
