// Stand-in for the game's scene and prefab data of the accounts screens (Unity's editor data): the
// Title scene's login, registration, player, parent-area, add-player and password screens, and the
// prefabs "PfUiUsername", "PfUiUserAgreement" and "PfUiLoadingGear", with the items the code looks up.
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterAccounts()
	{
		EngineHost.RegisterAsset("PfUiUsername", UsernamePrefab);
		EngineHost.RegisterAsset("PfUiUserAgreement", () => Ui<UiUserAgreement>("PfUiUserAgreement", true,
			Text("TxtTermsAndCondition", "Terms and Conditions", true, true),
			Text("TxtPrivacyPolicy", "Privacy Policy", true, true),
			Toggle("BtnPolicyAgree", "I agree"),
			Button("BtnOk", "OK")).gameObject);
		EngineHost.RegisterAsset("PfUiLoadingGear", () => Ui<UiLoadingGear>("PfUiLoadingGear", true,
			new UiItemInfo { _Name = "AniWaitForLoad", _Type = UiItemType.ANIM2D, _Text = "Loading..." }).gameObject);
	}

	static partial void TitleAccounts(ObjRefManager refs, UiTitle title)
	{
		UiLogIn login = Ui<UiLogIn>("UiLogIn", false);

		UiRegister register = Ui<UiRegister>("UiRegister", false,
			Toggle("BtnRegisterTab", "Register"),
			Toggle("BtnLoginTab", "Log In"),
			Item("RegisterPage", true, false,
				Edit("TxtEditParentName", UiItemType.EDITBOX),
				Edit("TxtEditPassword", UiItemType.PASSWORDBOX),
				Edit("TxtEditPlayerFirstName", UiItemType.EDITBOX),
				Toggle("BtnTermsAndCondition", "I accept"),
				Text("TxtTermsAndCondition", "Terms and Conditions", true, true),
				Text("TxtPrivacyPolicy", "Privacy Policy", true, true),
				Toggle("BtnSync", "Sync"),
				Text("TxtSync", "Keep the guest's progress", true, true),
				Button("BtnRegister", "Register"),
				Button("BtnWhyRegister", "Why register?"),
				Button("BtnGuest", "Play as guest")),
			Item("LoginPage", false, false,
				Edit("TxtEditEmailLogin", UiItemType.EDITBOX),
				Edit("TxtEditPasswordLogin", UiItemType.PASSWORDBOX),
				Toggle("BtnRememberMe", "Remember me"),
				Text("TxtRememberMe", "Remember me", true, true),
				Button("BtnLogin", "Log In"),
				Button("BtnGuest", "Play as guest")),
			Button("BtnClose", "Close"));

		UiChildLogIn childLogin = Ui<UiChildLogIn>("UiChildLogIn", false,
			Text("TemplateName", "", false, true),
			Button("BtnPlay", "Play"),
			Button("BtnClose", "Close"));
		childLogin.gameObject.AddComponent<UiChildLogInMenu>();

		UiParents parents = Ui<UiParents>("UiParents", false,
			Text("TxtPlayerName", ""),
			Button("BtnPlayerName", "Player"),
			Button("BtnGuestName", "Player", true, Text("TxtGuestName", "")),
			Button("BtnDropDown", "Switch player"),
			Item("AniDropBackground", false),
			Text("TemplateName", "", false, true),
			Text("TxtCoins", "0"),
			Button("BtnSync", "Send coins to the account"),
			Button("BtnInfo", "Info"),
			Item("AniWaitForLoad", false),
			Button("BtnAddPlayer", "Add Player"),
			Button("BtnLogin", "Log In"),
			Button("BtnLogout", "Log Out"),
			Button("BtnRegister", "Register"),
			Button("BtnSettings", "Settings"),
			Button("BtnBack", "Back"),
			Item("BkgMathBlasterPage", false, true));
		parents.gameObject.AddComponent<UiChildLogInMenu>();
		parents._UiTitle = title;
		parents._UiLogin = login;
		parents._SyncInfoTxt = new LocaleString("Coins a player earns while not logged in can be sent to the player's account here.");
		parents.enabled = false;

		UiAuthorize authorize = Ui<UiAuthorize>("UiAuthorize", false,
			Edit("TxtAuthorize", UiItemType.PASSWORDBOX),
			Button("BtnSubmit", "Submit"),
			Button("BtnClose", "Close"));
		authorize.enabled = false;

		UiAddChild addChild = Ui<UiAddChild>("UiAddChild", false,
			Edit("TxtChildName", UiItemType.EDITBOX),
			Toggle("BtnGirl", "Girl"),
			Text("TxtGirl", "Girl", true, true),
			Toggle("BtnBoy", "Boy"),
			Text("TxtBoy", "Boy", true, true),
			Text("TxtYear", "Year", true, true),
			Button("BtnYearDrop", "v"),
			Item("AniYearDrop", false),
			Text("TxtMonth", "Month", true, true),
			Button("BtnMonthDrop", "v"),
			Item("AniMonthDrop", false),
			Text("TxtDay", "Date", true, true),
			Button("BtnDayDrop", "v"),
			Item("AniDayDrop", false),
			Text("TemplateName", "", false, true),
			Item("AniSync", false),
			Toggle("BtnSync", "Sync"),
			Text("TxtSync", "Make the guest this player", true, true),
			new UiItemInfo { _Name = "AniLoading", _Type = UiItemType.ANIM2D, _Visible = false },
			Button("BtnAddPlayer", "Add Player"),
			Button("BtnClose", "Close"));
		addChild.gameObject.AddComponent<UiYearMenu>();
		addChild.gameObject.AddComponent<UiMonthMenu>();
		addChild.gameObject.AddComponent<UiDateMenu>();

		// Nothing in the code opens it; a scene would enable it.
		UiPasswordRecover recover = Ui<UiPasswordRecover>("UiPasswordRecover", true,
			Edit("TxtEmail", UiItemType.EDITBOX),
			Button("BtnSubmit", "Submit"),
			Button("BtnClose", "Close"));
		recover.enabled = false;

		refs._UiLogIn = login;
		refs._UiRegister = register;
		refs._UiChildLogIn = childLogin;
		refs._UiParents = parents;
		refs._UiAuthorize = authorize;
		refs._UiAddChild = addChild;
		title._UiLogin = login;
		title._UIParents = parents;
	}

	// ---- prefabs ----------------------------------------------------------------------------------

	static Object UsernamePrefab()
	{
		UiUsernameMain main = Ui<UiUsernameMain>("PfUiUsername", true,
			Text("TxtUsername", ""),
			Text("TxtNamePart", "", false),
			NamePart("First"),
			NamePart("Second"),
			NamePart("Third"),
			Button("RandomizeBtn", "Randomize"),
			Button("CheckBtn", "OK"),
			Button("HelpBtn", "Help"),
			Button("CloseBtn", "Close"));
		main.gameObject.AddComponent<UiUsernameFirstMenu>()._NumItemsPerPage = 5;
		main.gameObject.AddComponent<UiUsernameSecondMenu>()._NumItemsPerPage = 5;
		main.gameObject.AddComponent<UiUsernameThirdMenu>()._NumItemsPerPage = 5;
		return main.gameObject;
	}

	// The button that opens one name-part list, the part shown, and the list's scroll buttons.
	static UiItemInfo NamePart(string which)
	{
		return Item("Part" + which, true, false,
			Button("Btn" + which + "Name", which + " name"),
			Text("Txt" + which + "Name", ""),
			Item("AniDrop" + which, false, false,
				Button(which + "ScrollUpBtn", "Up"),
				Button(which + "ScrollDownBtn", "Down")));
	}

	static UiItemInfo Toggle(string name, string text)
	{
		return new UiItemInfo { _Name = name, _Type = UiItemType.TOGGLEBUTTON, _Text = text, _IsUp = false, _CheckedWhenUp = true };
	}

	static UiItemInfo Edit(string name, UiItemType type)
	{
		return new UiItemInfo { _Name = name, _Type = type };
	}

	static UiItemInfo Button(string name, string text, bool visible, params UiItemInfo[] children)
	{
		UiItemInfo info = Button(name, text, visible);
		info._Children = children;
		return info;
	}
}
