// Stand-in for the store's prefabs (Unity's editor data and asset bundles): the store UiIAP with its
// item list UiIAPMenu (Resources "PfUiIAP"), the cycle inventory UiCycleInventory with its ride,
// character and weapon lists (bundle RS_DATA/PfUiCycleInventory.unity3d), its purchase prompt
// UiCycleInventoryPrompt (Resources "PfUiCycleInventoryPromptDB"), the store icons (bundle
// RS_DATA/StoreIcons.unity3d, blank) and the select inventories UiWeaponInventory and
// UiThemesInventory (Resources "PfUiWeaponInventory", "PfUiThemesInventory": no file opens them).
using UnityEngine;

public static partial class Scenes
{
	static readonly string[] StoreIcons = {
		"IconGems100", "IconGems350", "IconGems700", "IconChar01", "IconChar02", "IconCycle01", "IconCycle02",
		"IconThemeGalaxy", "IconThemeIce", "IconThemeLava", "IconThemeAll", "IconContentAddition",
		"IconContentMultiplication", "IconContentAll", "IconContentSubtraction", "IconContentAdditionSubtraction",
		"IconContentDivision", "IconContentMultiplicationDivision", "IconContentFractions", "IconContentStandardForm",
		"IconWeapon1001", "IconWeapon1002", "IconWeapon1003", "IconWeapon1004" };

	static partial void RegisterStore()
	{
		foreach (string icon in StoreIcons)
		{
			string name = icon;
			EngineHost.RegisterAsset("RS_DATA/StoreIcons.unity3d/" + name, () => Blank(name));
		}
		EngineHost.RegisterAsset("PfUiIAP", StorePrefab);
		EngineHost.RegisterAsset("RS_DATA/PfUiCycleInventory.unity3d/PfUiCycleInventory", InventoryPrefab);
		EngineHost.RegisterAsset("PfUiCycleInventoryPromptDB", InventoryPromptPrefab);
		EngineHost.RegisterAsset("PfUiWeaponInventory", () => SelectInventory<UiWeaponInventory, UiWeaponInventoryMenu>("PfUiWeaponInventory", 78));
		EngineHost.RegisterAsset("PfUiThemesInventory", () => SelectInventory<UiThemesInventory, UiThemesInventoryMenu>("PfUiThemesInventory", 79));
	}

	static UiItemInfo Toggle(string name, string text, bool visible = true, params UiItemInfo[] children)
	{
		return new UiItemInfo { _Name = name, _Type = UiItemType.TOGGLEBUTTON, _Text = text, _Visible = visible, _Interactive = true, _Children = children };
	}

	// The store: tabs, the list (rows copied from TemplateItem, each chosen by its BtnFrame), the
	// chosen item's details and Buy.
	static Object StorePrefab()
	{
		UiIAP iap = Ui<UiIAP>("PfUiIAP", true,
			Text("TxtGemConter", "0"),
			Toggle("BtnTabGems", "Gems"),
			Toggle("BtnTabCharacters", "Characters"),
			Toggle("BtnTabRides", "Rides"),
			Toggle("BtnTabThemes", "Themes"),
			Toggle("BtnTabContent", "Content"),
			new UiItemInfo { _Name = "TemplateItem", _Visible = false, _Children = new UiItemInfo[] {
				Item("AniIcon"),
				Text("TxtHeader", ""),
				Item("AniIconGems"),
				Text("TxtCost", ""),
				Toggle("BtnFrame", "Choose") } },
			Item("AniItemPic"),
			Text("TxtItemName", ""),
			Text("TxtItemDescription", ""),
			Item("AniCurrency", false),
			Text("TxtItemCost", ""),
			Button("BtnBuy", "Buy"),
			new UiItemInfo { _Name = "AniLoading", _Type = UiItemType.ANIM2D, _Text = "Waiting for the store...", _Visible = false },
			Button("BtnMoreGames", "More Games", false),
			Button("BtnClose", "Close"));
		iap._LoadingGears = Blank("LoadingGears");
		iap.gameObject.AddComponent<UiIAPMenu>();
		return iap.gameObject;
	}

	// The inventory: rides, characters and weapons are rows copied from TemplateWeapon, each chosen
	// by its BtnWeapon; the three lists are components beside UiCycleInventory, as the code finds them.
	static Object InventoryPrefab()
	{
		UiCycleInventory inv = Ui<UiCycleInventory>("PfUiCycleInventory", false,
			new UiItemInfo { _Name = "TemplateWeapon", _Visible = false, _Children = new UiItemInfo[] {
				Item("AniWeapon"),
				Text("BtnBuy", "Buy", false),
				Toggle("BtnWeapon", "Choose") } },
			Button("BtnEquip", "Equip", false),
			Button("BtnCmCycleScrollLt", "Turn left"),
			Button("BtnCmCycleScrollRt", "Turn right"),
			Button("BtnClose", "Close"));
		inv._LoadingGears = Blank("LoadingGears");
		inv._CharacterDataList = new CharacterData[0];
		inv._RiderDataList = new RiderData[0];
		GameObject cam = new GameObject("CycleCamera");
		cam.AddComponent<Camera>();
		cam.transform.parent = inv.transform;
		inv.gameObject.AddComponent<UiCycleVehicleInventoryMenu>();
		inv.gameObject.AddComponent<UiCyclePlayerInventoryMenu>();
		UiCycleInventoryMenu weapons = inv.gameObject.AddComponent<UiCycleInventoryMenu>();
		weapons._LockedIcon = Blank("Lock");
		weapons._GoToStoreMsg = new LocaleString("For more options, visit the store!");
		return inv.gameObject;
	}

	static Object InventoryPromptPrefab()
	{
		UiCycleInventoryPrompt prompt = Ui<UiCycleInventoryPrompt>("PfUiCycleInventoryPromptDB", true,
			Item("BkgDBGeneric", true, false, Button("BtnClose", "Close")),
			Item("ImgTheame"),
			Text("TxtTheme", ""),
			Text("TxtMessage", ""),
			Item("IcoGem"),
			Text("TxtCost", ""),
			Item("AniGemCount", false, false, Text("TxtTotal", "0")),
			Button("BtnBuy", "Buy"),
			Button("BtnStore", "Store (hold)"),
			Button("BtnOK", "OK"));
		prompt._GoTOStoreMsg = new LocaleString("You need more gems for this. Hold Store to get gems!");
		prompt._MaskTexture = Blank("Mask");
		return prompt.gameObject;
	}

	// A select inventory: the screen (UiSelect) with its list (UiSelectMenu) of one store's items.
	static Object SelectInventory<TScreen, TMenu>(string name, int storeID) where TScreen : UiSelect where TMenu : UiSelectMenu
	{
		TScreen screen = Ui<TScreen>(name, true);
		TMenu menu = screen.gameObject.AddComponent<TMenu>();
		menu._StoreIDs = new int[] { storeID };
		menu._LockedIcon = Blank("Lock");
		UiThemesInventoryMenu themes = menu as UiThemesInventoryMenu;
		if (themes != null)
		{
			themes._LastSelectedItemDataPairKey = "LAST_THEME";
		}
		return screen.gameObject;
	}
}
