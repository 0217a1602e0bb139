/*
 * Runs the title menu scene. On start it loads the artifact textures, picks a random background,
 * restores the saved game state and mode, fills the artifact grid and the high score, and then has
 * the option and sound managers load. Buttons open panels by switching GameObjects on and off.
 * CanUseMenu blocks most menu actions while a modal panel is up, and Escape closes the open panel
 * found first in a fixed order. Starting or continuing a game can pass through artifact equipping
 * (up to three slots, the third only while the lock overlay is hidden). The state, mode and
 * equipped artifacts are then saved to EncryptedPlayerPrefs before MainScene loads. Artifact
 * ownership is held as a string of '0'/'1' characters, one per artifact.
 */
using UnityEngine;

public class MainMenuManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake and exposed through Instance, so whichever instance runs Awake last is the one
	/// other scripts reach.
	/// </summary>
	static MainMenuManager instance;
	public UILabel labelTitle;
	public GameObject objMap1,objMap2;
	public GameObject objContinue,objStartGame,objNewGame;
	public GameObject objDialogNew, objDialogExit, objDialogSaveCloud,objArtifactPanel,objCredit;
	public GameObject objMenu, objPrologue, objArtifactItem, objArtifactLabel;
	public GameObject objOptionWindow, objOptionPanel, objCloudPanel, objCloudIcon, objCharacterPanel, objGemShopPanel;
	public UILabel labelTooltip,labelErrorLock,labelErrorEndless,labelErrorCheat,labelMessage;
	/// <summary>
	/// Artifact numbers (1–20) equipped in the three slots, where 0 means an empty slot.
	/// CharacterArtifactProcess fills them in slot order and SaveCharArtifact writes them out.
	/// </summary>
	public int charArtifact1, charArtifact2, charArtifact3;
	public UITexture textureArtifact1, textureArtifact2, textureArtifact3;
	public UILabel lvArtfact1, lvArtfact2, lvArtfact3;
	/// <summary>
	/// The title colour fade state: FixedUpdate blends from originColor toward targetColor as
	/// colorOffset grows from 0.
	/// </summary>
	Color32 lerpedColor;
	Color32 originColor;
	Color32 targetColor;
	float colorOffset;
	Texture mapTexture;
	/// <summary>
	/// The mode as it was before StoryNewGame or EndlessNewGame changed it, so EquipArtifactCancel
	/// can put it back.
	/// </summary>
	public string prevGameMode;
	/// <summary>
	/// Either "new" or "continue". It decides which start buttons LoadGameState shows and whether
	/// ClickNewGame asks for confirmation first.
	/// </summary>
	public string gameState = "new";
	public string gameMode = "Story";
	/// <summary>
	/// One character per artifact, where character n-1 is artifact n and "1" means owned. The
	/// default of twenty zeros means nothing is owned.
	/// </summary>
	string artifact = "00000000000000000000";
	public UILabel gameStateLabel;
	public Font enFont, chFont, pickupFont, unicodeFont;
	/// <summary>
	/// Slot n-1 holds the texture for artifact n and is filled by LoadArtifactResources.
	/// </summary>
	Object[] artifactTexture = new Object[20];
	public UILabel labelArtifact, labelEquip, labelPrologue, labelTouch;
	public UILabel labelArtifactOk, labelArtifactCancel;
	public GameObject exitGame, newGame;
	public GameObject objModePanel;
	public GameObject objArtifactLock;
	public GameObject objGooglePanel;
	public GameObject gridArtifact, prefabArtifact;
	public static MainMenuManager Instance { get { return instance; } }
	public bool bInit;
	int highscore;
	/// <summary>
	/// Kept equal to highscore XORed with a fixed constant, so GetHighscore can detect a highscore
	/// field changed in memory without the checksum.
	/// </summary>
	int highscoreCheckSum;
	/// <summary>
	/// 0 when the equip flow began from a new game and 1 when it began from continue.
	/// EquipArtifactOK reads it to choose the next step.
	/// </summary>
	int clickType;
	public bool isAdmob;
	public GameObject objLottoPanel;
	public bool isLottoPlaying;
	public UILabel labelGem;
	void Awake () {
		instance = this;
		// The keys are set before any EncryptedPlayerPrefs read, including the RemoveAds check
		// just below.
		EncryptedPlayerPrefs.keys = new string[] {"KEY_PLACEHOLDER_1","KEY_PLACEHOLDER_2","KEY_PLACEHOLDER_3","KEY_PLACEHOLDER_4","KEY_PLACEHOLDER_5"};
		// When bInit is ticked in the inspector, all PlayerPrefs are wiped before anything is
		// read, so the menu starts from defaults.
		if(bInit)	PlayerPrefs.DeleteAll ();
		// A stored value of 1 turns isAdmob off. Any other value leaves the inspector setting as
		// it is.
		int removeads = EncryptedPlayerPrefs.GetInt ("RemoveAds", 0);
		if (removeads == 1) {
			isAdmob = false;
		}
	}

	// Use this for initialization
	void Start () {

		// Both colours are random with full alpha. The title shows targetColor first, then
		// FixedUpdate fades from originColor.
		originColor = new Color32(GetRandColor(),GetRandColor(),GetRandColor(),255);
		targetColor = new Color32(GetRandColor(),GetRandColor(),GetRandColor(),255);
		labelTitle.color = targetColor;
		// Order matters here. Textures must load before UpdateArtifact indexes artifactTexture,
		// and LoadArtifact must run before UpdateArtifact reads the ownership string. Options load
		// before ApplySFXOption uses them.
		LoadArtifactResources ();
		LoadMap ();
		LoadGameState ();
		LoadArtifact ();
		SetLanguage();
		UpdateArtifact ();
		UpdateHighscore ();
		UpdateUIGem ();
		OptionManager.Instance.LoadOption ();
		SoundManager.Instance.ApplySFXOption ();
		SoundManager.Instance.LoadSounds();
		SoundManager.Instance.PlayBGM("sfx_bgm_title_01",1.0f);

	}
	void QueryPaid(){
	}
	public void DisableCloud(){
		objCloudIcon.SetActive (false);
	}
	public void EnableCloud(){
		objCloudIcon.SetActive (true);
	}

	// Update is called once per frame
	void Update () {
		// Each Escape press closes only one panel, checked in this order. When no panel is open it
		// goes to AcceptExit. During a lotto spin the key is ignored.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(isLottoPlaying){
				
				return;
			}
			if(objDialogNew.activeSelf){	CancelNewGame ();}
			else if(objDialogExit.activeSelf){ CancelExit ();}
			else if(objCredit.activeSelf){
				objCredit.SetActive (false);
				objMenu.SetActive (true);}
			else if(objOptionPanel.activeSelf){
				objOptionPanel.SetActive(false);
				objMenu.SetActive (true);}
			else if(objPrologue.activeSelf){
				// Closing the prologue also runs the equip cancel, so the mode and state changed
				// by the new-game choice are restored.
				objPrologue.SetActive (false);
				EquipArtifactCancel ();}
			else if(objArtifactPanel.activeSelf){ EquipArtifactCancel ();}
			else if(objModePanel.activeSelf){	objModePanel.SetActive (false);}
			else if(objGooglePanel.activeSelf){	objGooglePanel.SetActive (false);}
			else if(objDialogSaveCloud.activeSelf){ objDialogSaveCloud.SetActive (false);}
			else if (objCharacterPanel.activeSelf){ objCharacterPanel.SetActive (false);}
			else if(objLottoPanel.activeSelf){ CloseLotto();}
			else if(objGemShopPanel.activeSelf){ CloseGemShop();}
			else if(objCloudPanel.activeSelf){ CloseCloud();}
			else{AcceptExit ();}
		}

	}

	void FixedUpdate(){
		// Color32.Lerp clamps the offset to 0–1. Because it grows by 0.01 per fixed step, a fade
		// takes about 100 fixed steps. Once the bytes equal the target, the fade restarts from
		// there toward a new random colour.
		lerpedColor = Color32.Lerp (originColor,targetColor,colorOffset);
		colorOffset += 0.01f;
		labelTitle.color = lerpedColor;
		if(IsSameColor(lerpedColor,targetColor)){
			colorOffset = 0.0f;
			originColor = lerpedColor;
			targetColor = new Color32(GetRandColor(),GetRandColor(),GetRandColor(),255);
		}
	}
	void SetLanguage(){
		// The language is fixed, so pickupFont is always chFont when LocalizeProceed runs.
		Localization.language = "ChineseSimplified";
		pickupFont = chFont;
		LocalizeProceed ();
	}
	void LocalizeProceed(){
		//title,button
		GameObject.Find ("Title").GetComponent<UILabel> ().trueTypeFont = pickupFont;
		GameObject.Find ("Title").GetComponent<UILabel> ().fontSize = 120;
		objStartGame.GetComponent<UILabel> ().trueTypeFont = pickupFont;
		objNewGame.GetComponent<UILabel> ().trueTypeFont = pickupFont;
		objContinue.GetComponent<UILabel> ().trueTypeFont = pickupFont;
		GameObject.Find ("GemShop").GetComponent<UILabel> ().trueTypeFont = pickupFont;
		GameObject.Find ("MoreGames").GetComponent<UILabel>().trueTypeFont = pickupFont;

		objArtifactLabel.GetComponent<UILabel> ().trueTypeFont = pickupFont;
		objArtifactLabel.GetComponent<UILabel> ().fontSize = 30;

		objModePanel.transform.FindChild ("StoryMode").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objModePanel.transform.FindChild ("EndlessMode").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objModePanel.transform.FindChild ("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objModePanel.transform.FindChild ("CloseButton").FindChild ("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		objCharacterPanel.transform.FindChild ("SelectLabel").GetComponent<UILabel> ().trueTypeFont = pickupFont;
		objCharacterPanel.transform.FindChild ("Knight").FindChild ("Label").GetComponent<UILabel> ().trueTypeFont = pickupFont;
		objCharacterPanel.transform.FindChild ("Sorceress").FindChild ("Label").GetComponent<UILabel> ().trueTypeFont = pickupFont;
		objCharacterPanel.transform.FindChild ("CloseButton").FindChild ("Label").GetComponent<UILabel> ().trueTypeFont = pickupFont;

		labelTooltip.trueTypeFont = pickupFont;
		labelTooltip.fontSize = 35;
		labelArtifact.trueTypeFont = pickupFont;
		labelEquip.trueTypeFont = pickupFont;
		labelPrologue.trueTypeFont = pickupFont;
		labelTouch.trueTypeFont = pickupFont;
		labelArtifactOk.trueTypeFont = pickupFont;
		labelArtifactCancel.trueTypeFont = pickupFont;
		labelErrorLock.trueTypeFont = pickupFont;
		labelErrorEndless.trueTypeFont = pickupFont;

		exitGame.transform.FindChild ("Label").GetComponent<UILabel> ().trueTypeFont = pickupFont;
		exitGame.transform.Find ("Accept").FindChild ("Label").GetComponent<UILabel> ().trueTypeFont = pickupFont;
		exitGame.transform.Find ("Cancel").FindChild ("Label").GetComponent<UILabel> ().trueTypeFont = pickupFont;

		newGame.transform.FindChild ("Label").GetComponent<UILabel> ().trueTypeFont = pickupFont;
		newGame.transform.Find ("Accept").FindChild ("Label").GetComponent<UILabel> ().trueTypeFont = pickupFont;
		newGame.transform.Find ("Cancel").FindChild ("Label").GetComponent<UILabel> ().trueTypeFont = pickupFont;


		objDialogSaveCloud.transform.FindChild ("Label").GetComponent<UILabel> ().trueTypeFont = pickupFont;
		objDialogSaveCloud.transform.Find ("Accept").FindChild ("Label").GetComponent<UILabel> ().trueTypeFont = pickupFont;
		objDialogSaveCloud.transform.Find ("Cancel").FindChild ("Label").GetComponent<UILabel> ().trueTypeFont = pickupFont;

		objOptionWindow.transform.FindChild ("Label").GetComponent<UILabel> ().trueTypeFont = pickupFont;
		objOptionWindow.transform.FindChild ("labelWeather").GetComponent<UILabel> ().trueTypeFont = pickupFont;
		objOptionWindow.transform.FindChild ("labelMusic").GetComponent<UILabel> ().trueTypeFont = pickupFont;
		objOptionWindow.transform.FindChild ("labelSound").GetComponent<UILabel> ().trueTypeFont = pickupFont;
		objOptionWindow.transform.FindChild ("labelButton").GetComponent<UILabel> ().trueTypeFont = pickupFont;
		objOptionWindow.transform.FindChild ("labelVibrate").GetComponent<UILabel> ().trueTypeFont = pickupFont;
		objOptionWindow.transform.FindChild ("CloseButton").FindChild ("Label").GetComponent<UILabel> ().trueTypeFont = pickupFont;

		objGooglePanel.transform.FindChild ("Ranking").FindChild ("Label").GetComponent<UILabel> ().trueTypeFont = pickupFont;
		objGooglePanel.transform.FindChild ("Achievement").FindChild ("Label").GetComponent<UILabel> ().trueTypeFont = pickupFont;
		objGooglePanel.transform.FindChild ("CloseButton").FindChild ("Label").GetComponent<UILabel> ().trueTypeFont = pickupFont;

		objMenu.transform.FindChild ("Option").FindChild ("Label").GetComponent<UILabel> ().trueTypeFont = pickupFont;

		objGemShopPanel.transform.FindChild ("CloseButton").FindChild ("Label").GetComponent<UILabel> ().trueTypeFont = pickupFont;
		objGemShopPanel.transform.FindChild ("TabPanel").FindChild ("GemTab").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;



		//lotto
		objLottoPanel.transform.FindChild ("LottoTab").FindChild ("Label").GetComponent<UILabel> ().trueTypeFont = pickupFont;
		objLottoPanel.transform.FindChild ("CloseButton").FindChild ("Label").GetComponent<UILabel> ().trueTypeFont = pickupFont;
		objLottoPanel.transform.FindChild ("SpinButton").FindChild ("Label").GetComponent<UILabel> ().trueTypeFont = pickupFont;
	}
	/// <summary>
	/// Compares only RGB and ignores alpha, which this script always sets to 255.
	/// </summary>
	bool IsSameColor(Color32 a, Color32 b){
		if(a.r == b.r && a.g == b.g && a.b == b.b)	return true;
		return false;
	}
	byte GetRandColor(){
		// The integer overload of Random.Range excludes the upper bound, so the result is 0–255.
		return (byte)Random.Range(0,256);
	}
	void LoadMap(){
		// The integer range gives 1–12, padded to three digits: n=7 gives "..._007" and n=12 gives
		// "..._012".
		int n = Random.Range (1, 13);
		string path = "oryx_16bit_background_";
		if (n < 10) {
			path += "00" + n.ToString ();
		} else {
			path += "0" + n.ToString ();
		}
		// Both background objects share the one loaded texture. A missing resource leaves them
		// with a null texture.
		mapTexture = Resources.Load ("texture/map_nocolor/" + path) as Texture;
		objMap1.renderer.material.mainTexture = mapTexture;
		objMap2.renderer.material.mainTexture = mapTexture;
	}
	/// <summary>
	/// With a saved game in progress, a confirmation dialog appears first. Otherwise the mode panel
	/// opens directly.
	/// </summary>
	public void ClickNewGame(){
		if(!CanUseMenu())	return;
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_main_menu_select_01",false);
		clickType = 0;
		if(gameState == "continue"){
			objDialogNew.SetActive (true);
			return;
		}
		else{
			objModePanel.SetActive (true);
		}
	}
	/// <summary>
	/// With at least one owned artifact, the equip panel opens, and the third-slot lock stays on
	/// except in Endless. With none, Story shows the prologue and Endless starts at once.
	/// </summary>
	void RunNewGame(){
		if(GetCountArtifact() > 0){
			objMenu.SetActive (false);
			objArtifactPanel.SetActive (true);
			if(gameMode == "Endless"){
				objArtifactLock.SetActive(false);
			}else{
				objArtifactLock.SetActive (true);
			}
			UpdateHaveArtifact ();
		}
		else{
			if(gameMode == "Story"){
				objMenu.SetActive (false);
				objPrologue.SetActive (true);
			}else{
				NewGame ();
			}
		}
	}
	/// <summary>
	/// For a new game, Story moves on to the prologue, where a tap reaches NewGame through OnClick,
	/// and Endless starts directly. For continue, the saved game resumes.
	/// </summary>
	public void EquipArtifactOK(){
		if(clickType == 0){
			if(gameMode != "Endless"){
				objArtifactPanel.SetActive (false);
				objPrologue.SetActive (true);
			}else{
				NewGame ();
			}
		}
		else{
			ContinueGame ();
		}
	}
	public void EquipArtifactCancel(){
		objArtifactPanel.SetActive (false);
		objModePanel.SetActive (false);
		objMenu.SetActive (true);
		// Clears all three slots. Grid icons hidden by equipping are shown again by
		// UpdateHaveArtifact the next time the panel opens.
		InitCharaterArtifact();
		// Restores the mode saved by StoryNewGame or EndlessNewGame, and the saved state, so
		// cancelling does not leave the new mode or state in place.
		gameMode = prevGameMode;
		gameState = EncryptedPlayerPrefs.GetString ("GameState", "new");
	}
	/// <summary>
	/// The state, mode and slots are saved before the scene change, so MainScene can read them from
	/// prefs.
	/// </summary>
	public void NewGame(){
		gameState = "new";
		SaveGameState ();
		SaveCharArtifact ();
		Application.LoadLevel ("MainScene");
	}
	public void ContinueGame(){
		gameState = "continue";
		SaveGameState ();
		SaveCharArtifact ();
		Application.LoadLevel ("MainScene");
	}
	public void ClickContinue(){
		if(!CanUseMenu())	return;
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_main_menu_select_01",false);
		clickType = 1;
		// Uses the same equip panel as RunNewGame, but clickType 1 makes OK call ContinueGame. The
		// lock follows the saved gameMode, and with no artifacts the game continues at once.
		if(GetCountArtifact() > 0){
			objMenu.SetActive (false);
			objArtifactPanel.SetActive (true);
			if(gameMode == "Endless"){
				objArtifactLock.SetActive(false);
			}else{
				objArtifactLock.SetActive (true);
			}
			UpdateHaveArtifact ();
		}
		else{
			ContinueGame ();
		}
	}


	public void ClickCredit(){
		if(!CanUseMenu())	return;
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_main_menu_select_01",false);
		objCredit.SetActive (true);
		objMenu.SetActive (false);
	}

	/// <summary>
	/// Tap handler for the full-screen pages. The two checks are independent: credits close back to
	/// the menu, and a tap on the prologue starts the new game.
	/// </summary>
	public void OnClick(){
		if(objCredit.activeSelf){
			objCredit.SetActive (false);
			objMenu.SetActive (true);
		}
		if(objPrologue.activeSelf){
			NewGame ();
		}
	}

	public void StoryNewGame(){
		gameState = "new";
		// Records the current mode so a cancel on the equip panel can restore it.
		prevGameMode = gameMode;
		gameMode = "Story";
		RunNewGame();
	}
	public void EndlessNewGame(){
		// Endless opens only when the stored "saveKingdom" value is above 0. Otherwise an error
		// label shows for 1.5 seconds and nothing else changes.
		if(EncryptedPlayerPrefs.GetInt("saveKingdom") <= 0){
			DisplayErrorEndless ();
			return;
		}
		gameState = "new";
		prevGameMode = gameMode;
		gameMode = "Endless";
		RunNewGame();
	}

	public void CancelNewGame(){
		objDialogNew.SetActive(false);
	}

	public void AcceptExit(){
		MiguSDKBilling.instance.ExitWithUI ();
	}

	public void CancelExit(){
		objDialogExit.SetActive(false);
	}

	void SaveGameState(){
		EncryptedPlayerPrefs.SetString ("GameState", gameState);
		EncryptedPlayerPrefs.SetString ("GameMode", gameMode);
	}
	void LoadGameState(){
		// Stored values replace the field defaults, and prevGameMode is synced so a later cancel
		// restores the loaded mode.
		gameState = EncryptedPlayerPrefs.GetString ("GameState", gameState);
		gameMode = EncryptedPlayerPrefs.GetString ("GameMode", gameMode);
		prevGameMode = gameMode;
		if(gameState == "new"){
			objContinue.SetActive (false);
			objStartGame.SetActive (true);
			objNewGame.SetActive (false);
		}
		else{
			objContinue.SetActive (true);
			objStartGame.SetActive (false);
			objNewGame.SetActive (true);
		}
		//lotto
		int lotto = EncryptedPlayerPrefs.GetInt ("Lotto", 0);
		// A stored Lotto value of 1 hides the lotto button.
		if (lotto == 1) {
			objMenu.transform.FindChild ("LottoButton").gameObject.SetActive (false);
		}
	}
	public void LoadArtifact(){
		artifact = EncryptedPlayerPrefs.GetString ("artifact", artifact);
		// A 10-character string is padded with ten zeros, so artifacts 11–20 read as not owned.
		// Strings of any other length are kept as they are.
		if(artifact.Length == 10){
			artifact += "0000000000";
		}
	}
	/// <summary>
	/// num counts from 1: num 3 turns "0000…" into "0010…". This changes only the in-memory string,
	/// and a num outside 1..length throws ArgumentOutOfRangeException.
	/// </summary>
	public void SetArtifact(int num){
		string temp = artifact.Remove (num - 1, 1);
		temp = temp.Insert (num - 1, "1");
		artifact = temp;
	}
	public int GetArtifactState(int num){
		// num counts from 1 and the result is the digit 0 or 1 at position num-1.
		return int.Parse (artifact.Substring (num-1, 1));
	}
	void LoadArtifactResources(){
		for(int n = 0; n < 20 ; n++){
			// Textures are named "1" to "20". Resources.Load gives null for a missing one.
			artifactTexture[n] = Resources.Load ("texture/artifact/" + (n+1).ToString(),typeof(Texture));
		}
	}
	void UpdateArtifact(){
		// The prefab itself is rewritten on each pass and copied by NGUITools.AddChild only for
		// owned artifacts, so each copy keeps the number, texture and level label set at copy
		// time. Reposition lays out the grid once all copies are added.
		UILabel artifactsNum = GameObject.Find ("ArtifactsNum").GetComponent<UILabel>();
		artifactsNum.text = this.GetCountArtifact ().ToString () + "/20";
		for(int n = 1 ; n <= 20; n++){
			prefabArtifact.GetComponent<UITexture>().mainTexture = artifactTexture[n-1] as Texture;
			GameObject labelModify = prefabArtifact.transform.FindChild("Label").gameObject;
			if(n > 10){
				labelModify.GetComponent<UILabel>().text = "Lv." + GetArtifactLevel(n).ToString();
			}else{
				labelModify.GetComponent<UILabel>().text = string.Empty;
			}
			prefabArtifact.name = n.ToString();
			if(isHaveArtifact(n-1)){
				NGUITools.AddChild(gridArtifact,prefabArtifact);
			}
		}
		gridArtifact.GetComponent<UIGrid> ().Reposition ();
	}
	/// <summary>
	/// Unlike GetArtifactState, num here is the 0-based character index.
	/// </summary>
	bool isHaveArtifact(int num){
		if(artifact.Substring (num,1) == "1"){
			return true;
		}
		return false;
	}
	int GetCountArtifact(){
		int n = 0;
		// Counts "1" characters over the whole string, so a padded or longer string is counted in
		// full.
		for(int i = 0; i < artifact.Length; i++){
			if(artifact.Substring(i,1) == "1"){
				n++;
			}
		}
		return n;
	}
	void UpdateHaveArtifact(){
		// Scans every transform under the artifact panel. One named "1" to "20" gets its "Texture"
		// child shown if that artifact is owned, with the level label for 11–20, and hidden
		// otherwise.
		Transform[] objs = objArtifactPanel.GetComponentsInChildren<Transform> ();
		foreach (Transform t in objs) {
			for(int n = 1; n <= 20; n++){
				if(t.name == n.ToString()){
					if(GetArtifactState(n) == 1){
						t.transform.FindChild("Texture").gameObject.SetActive(true);
						if(n>10){
							t.transform.FindChild("Texture").FindChild("Label").GetComponent<UILabel>().text = "Lv."+GetArtifactLevel(n).ToString();
						}
					}else{
						t.transform.FindChild("Texture").gameObject.SetActive(false);
					}
				}
			}
		}
	}
	UITexture GetArtifactTexture(int num){
		// Expects a direct child of the panel named by the number, with a "Texture" child beneath
		// it.
		return objArtifactPanel.transform.FindChild(num.ToString()).transform.FindChild("Texture").gameObject.GetComponent<UITexture>();
	}
	void UpdateCharArtifact(){
		// A slot value n shows artifactTexture[n-1], and 0 clears the slot image.
		if(charArtifact1 > 0){
			textureArtifact1.mainTexture = artifactTexture[charArtifact1 - 1] as Texture;
		}else{
			textureArtifact1.mainTexture = null;
		}
		if(charArtifact2 > 0){
			textureArtifact2.mainTexture = artifactTexture[charArtifact2 - 1] as Texture;
		}else{
			textureArtifact2.mainTexture = null;
		}
		if(charArtifact3 > 0){
			textureArtifact3.mainTexture = artifactTexture[charArtifact3 - 1] as Texture;
		}else{
			textureArtifact3.mainTexture = null;
		}
	}
	public void Click_1(){ CharacterArtifactProcess (1);}
	public void Click_2(){ CharacterArtifactProcess (2);}
	public void Click_3(){ CharacterArtifactProcess (3);}
	public void Click_4(){ CharacterArtifactProcess (4);}
	public void Click_5(){ CharacterArtifactProcess (5);}
	public void Click_6(){ CharacterArtifactProcess (6);}
	public void Click_7(){ CharacterArtifactProcess (7);}
	public void Click_8(){ CharacterArtifactProcess (8);}
	public void Click_9(){ CharacterArtifactProcess (9);}
	public void Click_10(){ CharacterArtifactProcess (10);}
	public void Click_11(){ CharacterArtifactProcess (11);}
	public void Click_12(){ CharacterArtifactProcess (12);}
	public void Click_13(){ CharacterArtifactProcess (13);}
	public void Click_14(){ CharacterArtifactProcess (14);}
	public void Click_15(){ CharacterArtifactProcess (15);}
	public void Click_16(){ CharacterArtifactProcess (16);}
	public void Click_17(){ CharacterArtifactProcess (17);}
	public void Click_18(){ CharacterArtifactProcess (18);}
	public void Click_19(){ CharacterArtifactProcess (19);}
	public void Click_20(){ CharacterArtifactProcess (20);}
	/// <summary>
	/// Unowned artifacts are ignored. An owned one fills the first empty usable slot, and its grid
	/// icon is hidden so it cannot be picked twice. Slot 3 is usable only while the lock is hidden.
	/// Example: slots (4,0,0) and a click on 12 give (4,12,0), with slot 2 labelled "Lv." plus the
	/// level stored for 12. When all usable slots are full, only the sound plays.
	/// </summary>
	void CharacterArtifactProcess(int num){
		if(GetArtifactState(num) == 0){	return;}
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_item_select_01",false);
		if(charArtifact1 == 0){
			charArtifact1 = num;
			if(num > 10){	lvArtfact1.text = "Lv."+ GetArtifactLevel(num).ToString();}
			GetArtifactTexture (num).gameObject.SetActive (false);
		}
		else if(charArtifact2 == 0){
			charArtifact2 = num;
			if(num > 10){	lvArtfact2.text = "Lv."+ GetArtifactLevel(num).ToString();}
			GetArtifactTexture (num).gameObject.SetActive (false);
		}
		else if(charArtifact3 == 0 && !objArtifactLock.activeSelf){
			charArtifact3 = num;
			if(num > 10){	lvArtfact3.text = "Lv."+ GetArtifactLevel(num).ToString();}
			GetArtifactTexture (num).gameObject.SetActive (false);
		}
		UpdateCharArtifact ();
	}
	/// <summary>
	/// Unequips slot 1. It clears the slot image and level label and shows the artifact's grid icon
	/// again, and an empty slot is ignored.
	/// </summary>
	public void ClickCharArtifact_1(){ 
		if(charArtifact1 == 0)	return;
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01",false);
		textureArtifact1.mainTexture = null;
		GetArtifactTexture (charArtifact1).gameObject.SetActive (true);
		charArtifact1 = 0;
		lvArtfact1.text = string.Empty;
	}
	public void ClickCharArtifact_2(){ 
		if(charArtifact2 == 0)	return;
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01",false);
		textureArtifact2.mainTexture = null;
		GetArtifactTexture (charArtifact2).gameObject.SetActive (true);
		charArtifact2 = 0;
		lvArtfact2.text = string.Empty;
	}
	public void ClickCharArtifact_3(){ 
		if(charArtifact3 == 0)	return;
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01",false);
		textureArtifact3.mainTexture = null;
		GetArtifactTexture (charArtifact3).gameObject.SetActive (true);
		charArtifact3 = 0;
		lvArtfact3.text = string.Empty;
	}
	void SaveCharArtifact(){
		EncryptedPlayerPrefs.SetInt ("charArtifact1", charArtifact1);
		EncryptedPlayerPrefs.SetInt ("charArtifact2", charArtifact2);
		EncryptedPlayerPrefs.SetInt ("charArtifact3", charArtifact3);
	}
	void UpdateHighscore(){
		// Passing through SetHighscore sets the checksum before GetHighscore verifies it.
		SetHighscore(EncryptedPlayerPrefs.GetInt ("highscore"));
		GameObject.Find ("highscoreLabel").GetComponent<UILabel> ().text = GetHighscore ().ToString();
	}
	public void ConnectEveryplay(){
	}
	public void OpenOption(){
		if(!CanUseMenu())	return;
		objMenu.SetActive (false);
		OptionManager.Instance.OpenOption ();
	}
	public void CloseOption(){
		OptionManager.Instance.CloseOption ();
		objMenu.SetActive (true);
	}
	int GetIntClearTime(float data){
		// Converts seconds to whole milliseconds, so 1.5 gives 1500.
		return (int)System.TimeSpan.FromSeconds(data).TotalMilliseconds;
	}
	void CheckEveryPlay(){
		
	}
	public void DisplayErrorLock(){
		labelErrorLock.gameObject.SetActive (true);
		// Cancelling first restarts the 1.5-second timer, so repeated calls keep the label up
		// until 1.5 seconds after the last one.
		CancelInvoke ("DisableErrorLock");
		Invoke ("DisableErrorLock", 1.5f);
	}
	void DisableErrorLock(){
		labelErrorLock.gameObject.SetActive (false);
	}
	public void DisplayErrorEndless(){
		labelErrorEndless.gameObject.SetActive (true);
		CancelInvoke ("DisableErrorEndless");
		Invoke ("DisableErrorEndless", 1.5f);
	}
	void DisableErrorEndless(){
		labelErrorEndless.gameObject.SetActive (false);
	}
	public void ActiveSelectMode(){
		objDialogNew.SetActive (false);
		objModePanel.SetActive (true);
	}
	int GetArtifactLevel(int num){
		int level = 0;
		switch (num) {
		// Only artifacts 11–20 have a stored level, and any other number returns 0.
		case 11: level = EncryptedPlayerPrefs.GetInt ("NecklaceManaLevel"); break;
		case 12: level = EncryptedPlayerPrefs.GetInt ("NecklaceTreasureLevel"); break;
		case 13: level = EncryptedPlayerPrefs.GetInt ("JewelProtectectionLevel"); break;
		case 14: level = EncryptedPlayerPrefs.GetInt ("SpellBookRecluseLevel"); break;
		case 15: level = EncryptedPlayerPrefs.GetInt ("SpellBookDestroyerLevel"); break;
		case 16: level = EncryptedPlayerPrefs.GetInt ("RingHealthLevel"); break;
		case 17: level = EncryptedPlayerPrefs.GetInt ("RingManaLevel"); break;
		case 18: level = EncryptedPlayerPrefs.GetInt ("FeatherGriffonLevel"); break;
		case 19: level = EncryptedPlayerPrefs.GetInt ("CandlestickLuckLevel"); break;
		case 20: level = EncryptedPlayerPrefs.GetInt ("LampMagicLevel"); break;
		}
		return level;
	}
	public void CloseMode(){
		objModePanel.SetActive (false);
	}
	void InitCharaterArtifact(){
		charArtifact1 = 0;
		charArtifact2 = 0;
		charArtifact3 = 0;
		lvArtfact1.text = string.Empty;
		lvArtfact2.text = string.Empty;
		lvArtfact3.text = string.Empty;
		UpdateCharArtifact ();
	}

	void SetHighscore(int data){
		highscore = data;
		// The same constant must be used here and in GetHighscore, or a valid score would be
		// treated as tampered.
		highscoreCheckSum = highscore ^ 932722040;
	}
	int GetHighscore(){
		// On a mismatch, the cheat label is shown, the application is asked to quit, and 0 is
		// returned instead of the stored value.
		if((highscore ^ 932722040) != highscoreCheckSum){
			ProceedCheatUser("highscore");
			return 0;
		}
		return highscore;
	}
	void ProceedCheatUser(string valueName){
		labelErrorCheat.gameObject.SetActive (true);
		Application.Quit();
	}
	public void OpenGooglePlay(){
		if(!CanUseMenu())	return;
		objGooglePanel.SetActive (true);
	}
	public void CloseGooglePlay(){
		objGooglePanel.SetActive (false);
	}
	public void ClickRanking(){
	}
	public void ClickAchivement(){
	}
	public void OpenCloud(){
		if(!CanUseMenu())	return;
		objCloudPanel.SetActive (true);
	}
	public void CloseCloud(){
		objCloudPanel.SetActive (false);
	}
	public void SaveToCloud(){
	}
	public void LoadFromCloud(){
		objCloudPanel.SetActive (false);
	}

	public void OnCloudLoadState(bool bResult){
		if(bResult){
			DisplayMessage("Load from cloud completed.");
			// After a successful load the menu scene is reloaded, so Start reads the restored
			// prefs again.
			Application.LoadLevel("MenuScene");
		}else{
			DisplayMessage("Load from cloud failed.");
		}
	}
	public void OnCloudSaveState(bool bResult){
		if(bResult){
			DisplayMessage("Save to cloud completed.");
		}else{
			DisplayMessage("Save to cloud Failed.");
		}
	}
	public void DisplayMessage(string text){
		labelMessage.text = text;
		labelMessage.gameObject.SetActive (true);
		CancelInvoke ("DisableMessage");
		Invoke ("DisableMessage", 1.5f);
	}
	void DisableMessage(){
		labelMessage.gameObject.SetActive (false);
	}
	public void AcceptSaveCloud(){
		DeactiveSaveCloudDialog ();
		SaveToCloud ();
	}
	public void ActiveSaveCloudDialog(){
		objCloudPanel.SetActive (false);
		objDialogSaveCloud.SetActive (true);
	}
	public void DeactiveSaveCloudDialog(){
		objDialogSaveCloud.SetActive (false);
	}

	bool CanUseMenu(){
		// Panels listed here block menu buttons while open. The credits, option, artifact and
		// lotto screens hide objMenu when they open instead.
		if(	objDialogNew.activeSelf || objDialogExit.activeSelf || objGooglePanel.activeSelf || objModePanel.activeSelf || objDialogSaveCloud.activeSelf || objCharacterPanel.activeSelf || objGemShopPanel.activeSelf || objCloudPanel.activeSelf){
			return false;
		}
		return true;
	}
	//---paused
	void OnApplicationPause(bool pauseStatus){

		if (pauseStatus) {
			//go to background
			Debug.Log("go to Background");
		} else {
			//go to foreground
			Debug.Log("go to Foreground");
		}
	}
	public void SelectKnight(){
		// The choice is stored as 1 or 2, then RunNewGame runs with whatever gameMode is current.
		// Unlike StoryNewGame, this path sets neither gameState nor prevGameMode.
		EncryptedPlayerPrefs.SetInt ("SelectCharacter", 1);
		CloseSelectCharacter ();
		RunNewGame ();
	}
	public void SelectSorcerer(){
		EncryptedPlayerPrefs.SetInt ("SelectCharacter", 2);
		CloseSelectCharacter ();
		RunNewGame ();
	}
	public void CloseSelectCharacter(){
		objCharacterPanel.SetActive (false);
	}
	public void ActiveSelectCharacter(){
		objModePanel.SetActive (false);
		objCharacterPanel.SetActive (true);
	}
	public void OpenRenrevia(){
		Application.OpenURL ("https://game.studio.example/buffknight");
	}
	/// ////////////////////////////////////////////////////////////////////BillingGemShop
	public void ClickGemShop(){
		if(!CanUseMenu())	return;
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_main_menu_select_01",false);
		objGemShopPanel.SetActive (true);
		objMenu.SetActive (false);
		// The gem shop refreshes its contents each time it opens.
		GemTabManager.Instance.UpdateUIAll ();
	}
	public void CloseGemShop(){
		objGemShopPanel.SetActive (false);
		objMenu.SetActive (true);
	}
	/// ////////////////////////////////////////////////////////////////////lotto

	public void ClickSpin(){
		// The spin button goes through the billing call, while SpinLotto starts a spin directly.
		ZenviraPackBillingDemo.Instance.Billing(6);
	}
	public void OpenLotto(){
		if(!CanUseMenu())	return;
		objMenu.SetActive (false);
		objLottoPanel.SetActive (true);
		LottoManager.Instance.UpdateUIAll ();
	}
	public void CloseLotto(){
		// Closing is ignored while a spin plays. Spin blocks are cleared before the panel hides.
		if(isLottoPlaying){	return;}
		LottoManager.Instance.OffSpinBlockAll ();
		objLottoPanel.SetActive (false);
		objMenu.SetActive (true);
	}
	public void SpinLotto(){
		LottoManager.Instance.PlaySpin();
	}
	public void AddGem(int num){
		// A plain read-modify-write on the stored count, so a negative num lowers it. The gem
		// label changes only when UpdateUIGem is called.
		int temp = EncryptedPlayerPrefs.GetInt ("gem");
		EncryptedPlayerPrefs.SetInt ("gem",temp + num);
	}
	public void AddHPPotion(int num){
		int temp= EncryptedPlayerPrefs.GetInt ("hpPotion");
		EncryptedPlayerPrefs.SetInt ("hpPotion", temp + num);
	}
	public void AddManaPotion(int num){
		int temp = EncryptedPlayerPrefs.GetInt ("manaPotion");
		EncryptedPlayerPrefs.SetInt ("manaPotion", temp + num);
	}
	public int GetHPPotion(){
		return EncryptedPlayerPrefs.GetInt("hpPotion");
	}
	public int GetManaPotion(){
		return EncryptedPlayerPrefs.GetInt("manaPotion");
	}
	public int GetGem(){
		return EncryptedPlayerPrefs.GetInt("gem");
	}
	public void UpdateUIGem(){
		// Reads the stored gem count directly, so it shows whatever AddGem last saved.
		labelGem.text = EncryptedPlayerPrefs.GetInt("gem").ToString();
	}
	
	
	
	public void ClickShare(){

			MiguSDKBilling.instance.Share_Screenshot ();

	}

	public void ClickViewMoreGames(){
		MiguSDKBilling.instance.ShowMoreGames ();
	}

	public void ClickAboutUs(){
		MiguSDKBilling.instance.ShowAboutUs ();
	}
}
