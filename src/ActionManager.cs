/*
 * Runs one play of an action stage. Start loads the map and enemies chosen by
 * StaticData.actionState and places the player. Update drives a countdown, then the per-frame
 * timer, player, enemy and camera updates, then goal or failure handling. The flags isClosed,
 * isClosing and gameStop stop Update entirely, and isStart and isFinish pick its branch.
 * End-of-game paths show a confirm or rank panel, talk to the game server through coroutines that
 * wait for one WebSocket reply with a timeout, and then load another scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ActionManager : MonoBehaviour {

	/// <summary>
	/// All timers count Update frames. At 60 frames a second, 180 is the countdown, 60 is the fade
	/// of the start text and 120 is the player's appear effect.
	/// </summary>
	const int STARTTIME_MAX = 180;
	const int STARTHIDE_TIME = 60;
	const int STARTPLAYER_MAX = 120;
	/// <summary>
	/// This is 17999 frames. It displays as 300 because the timer shows time / 60 + 1 (17999 / 60 =
	/// 299, plus 1), and elapsed time TIME_MAX - time starts at 0.
	/// </summary>
	const int TIME_MAX = 300 * 60 - 1;

	// EditInfo
	Text timeText;
	Text pastText;
	
	// Confirm
	GameObject confPrefab;
	GameObject confObj;
	Text confMsg;
	Button confYes;
	Button confNo;
	
	// Goal
	GameObject goalPrefab;
	GameObject goalObj;

	// Start
	GameObject startText;

	// StartPlayerMesh
	GameObject playerStartPartPrefab;
	GameObject playerStartPartObj;

	// reference
	ActionCamera cameraManager;
	
	/// <summary>
	/// These are created with new in Start and updated only from this component's Update.
	/// </summary>
	MapManager map;
	PlayerManager player;
	EnemyManager enemy;
	/// <summary>
	/// goal or fail is set when the run ends and decides which end branch Update follows; both stay
	/// null during play.
	/// </summary>
	ActionGoal goal;
	ActionFail fail;

	/// <summary>
	/// isClosing is set by Close while leaving the scene, and isClosed once an end dialog or rank
	/// panel takes over; either one stops Update.
	/// </summary>
	bool isStart;
	bool isFinish;
	bool isClosing;
	bool isClosed;

	/// <summary>
	/// startTime first counts the countdown down from 180, then is reused for the 60-frame fade of
	/// the start text.
	/// </summary>
	int startTime;
	int startPlayerTime;

	// gameStop
	bool gameStop;

	// Time
	int time;

	// Use this for initialization
	void Start () {
		timeText = GameObject.Find("Canvas").transform.FindChild("Time").GetComponent<Text>();
		pastText = GameObject.Find("Canvas").transform.FindChild("PastTime").GetComponent<Text>();
		confPrefab = Resources.Load<GameObject>("Prefabs/action/Confirm");
		goalPrefab = Resources.Load<GameObject>("Prefabs/action/Goal");
		startText = GameObject.Find("Canvas").transform.FindChild("StartText").gameObject;
		startText.SetActive(true);
		playerStartPartPrefab = Resources.Load<GameObject>("Prefabs/action/particle/PlayerStartPart");
		cameraManager = Camera.main.gameObject.GetComponent<ActionCamera>();

		// map
		map = new MapManager();
		// enemy
		enemy = new EnemyManager();

		// The map is loaded before the player is placed, because the start position comes from
		// map.GetStartPos.
		LoadData ();
		enemy.ActionInit();

		// player
		player = new PlayerManager(this, Resources.Load<Texture2D>("Sprites/player/normal"));
		player.SetPosition(map.GetStartPos());
		// Called once here because the main loop only updates the player after the countdown ends.
		player.Update();

		// Start Particle
		playerStartPartObj = Instantiate(playerStartPartPrefab);
		// The start particle begins at the player, moves along z during the countdown, and is then
		// stopped and destroyed.
		playerStartPartObj.transform.position = player.GetPosition();

		isStart = true;
		isFinish = false;
		isClosing = false;
		isClosed = false;

		startTime = STARTTIME_MAX;
		startPlayerTime = 0;

		gameStop = false;

		timeText.text = 300.ToString();
		pastText.text = "[0.000]";

		time = TIME_MAX;

		AudioManager.Start ();
	}

	void LoadData(){
		// Play loads the selected stage (dataFile) and Test loads the stage being edited
		// (editFile); any other state loads nothing.
		switch (StaticData.actionState) {
		case ActionStateEnum.Play:
			map.LoadMap(StaticData.dataFile);
			enemy.LoadEnemy(StaticData.dataFile);
			break;
		case ActionStateEnum.Test:
			map.LoadMap(StaticData.editFile);
			enemy.LoadEnemy(StaticData.editFile);
			break;
		}
	}

	// Update is called once per frame
	void Update () {
		// Once closing or closed, nothing below runs again, including the map update and input.
		if (isClosed) {
			return;
		}

		if (isClosing) {
			return;
		}

		// While paused by QuitButton, the map, the timer and all input are frozen.
		if (gameStop) {
			return;
		}

		// The map also updates during the countdown, before the isStart branch returns.
		map.Update ();

		if (isStart) {
			startTime--;
			// startTime / 60 + 1 shows 3 for frames 179 to 120, 2 for 119 to 60 and 1 for 59 to 1,
			// then Go!! at 0.
			if(startTime == 0){
				startText.GetComponent<Text>().text = "Go!!";
				isStart = false;
				startTime = STARTHIDE_TIME;
			}else{
				startText.GetComponent<Text>().text = (startTime / STARTHIDE_TIME + 1).ToString();
			}
			// The appear effect lasts 120 frames, so it finishes before Go!!. UpdateStartMesh gets
			// the fraction done (0.5 at frame 60), while the particle moves 16/60 along z per
			// frame.
			if(startPlayerTime < STARTPLAYER_MAX){
				startPlayerTime ++;
				if(startPlayerTime == STARTPLAYER_MAX){
					player.UpdateStartMesh(1.0f);
					playerStartPartObj.GetComponent<ParticleSystem>().Stop();
				}else{
					player.UpdateStartMesh(startPlayerTime / (float)STARTPLAYER_MAX);
					playerStartPartObj.transform.Translate(0,0,1.0f / 60.0f * 16);
				}
			}
			
			cameraManager.SetPosition(player.GetCameraPosition());
			// Returning here means no timer, no player or enemy update and no input until Go!!.
			return;
		} else {
			// After Go!! the start text fades over 60 frames while play runs (alpha 0.5 with 30
			// frames left). At 0 the text is hidden and the start particle destroyed.
			if (startTime > 0) {
				startTime--;
				if (startTime == 0) {
					startText.SetActive (false);
					Destroy(playerStartPartObj);
				} else {
					startText.GetComponent<CanvasRenderer>().SetAlpha(startTime / (float)STARTHIDE_TIME);				
				}
			}
		}

		// The end branch waits for the goal or fail animation to finish. Every path it then calls
		// sets isClosed or isClosing, so the counts below rise once per run.
		if(isFinish){
			if(goal != null){
				// player's Goal
				if(goal.IsComplete()){
					// Play Count
					StaticData.playCount ++;
					StaticData.goalCount ++;
					// A test run offers to upload the stage, a replay of an already cleared stage
					// may record a better time, and a first clear asks for a rank.
					if(StaticData.actionState == ActionStateEnum.Test){
						StageSend();
					}else if(StaticData.dataFile.cleard == true){
						Clear();
					}else{
						FirstGoal();
					}
				}
			}else if(fail != null){
				// player's failed...
				if(fail.IsComplete()){
					// Play Count
					StaticData.playCount ++;
					Retry();
				}
			}else{
				Close();
			}
		}else{
			// Play branch: one frame comes off the clock, and the display and elapsed time are
			// derived from it. For example, time 17939 shows 299 and [1.000].
			time--;

			// Update UI
			timeText.text = (time / 60 + 1).ToString();
			pastText.text = "[" + ((TIME_MAX - time) / 60.0f).ToString("F3") + "]";

			// Update CharacterManager
			player.Update ();
			enemy.Update ();
			
			// Update Camera;
			cameraManager.SetPosition (player.GetCameraPosition ());
			
			// Checks run in priority order, so reaching the goal beats game over, timeout and
			// enemy contact on the same frame.
			if(player.IsGoal()){
				GameGoal();
			}else if(player.IsGameover()){
				GameFail();
			}else if(time <= 0){
				GameFail();
				// Replaces the 1 that time / 60 + 1 gives at time 0.
				timeText.text = "0";
			}else if(enemy.CheckCollision (player.GetRect ()) != null) {
				GameFail();
			}
		}
		
		// Check Input
		if (InputLib.GetLeft ()) {
			InputLeft();
		}else if(InputLib.GetRight ()){
			InputRight ();
		}
		
		if (InputLib.GetAttack ()) {
			InputAttack ();
		}
		
		if (InputLib.GetJump ()) {
			InputJump ();
		}
	}

	/// <summary>
	/// Creating ActionGoal shows the goal text; Update then waits on its IsComplete.
	/// </summary>
	void GameGoal(){
		goal = new ActionGoal();
		isFinish = true;
		AudioManager.BgmFadeout ();
		AudioManager.End ();
	}

	void GameFail(){
		// Update waits for ActionFail.IsComplete before offering a retry.
		fail = new ActionFail();
		isFinish = true;
		AudioManager.BgmStop ();
		AudioManager.Fail ();
	}

	public Vector2 GetMapSize(){
		return map.GetSize ();
	}
	
	public Vector3 GetPlayerPos(){
		return player.GetPosition ();
	}
	
	public Vector3 GetMapGoal(){
		return map.GetGoalPos();
	}
	
	public CollisionData CheckCollision(Rect aSrc, Rect aDst){
		return map.CheckBlockCollision (aSrc, aDst);
	}
	
	/// <summary>
	/// Takes an attack's rectangle. A hit on the player ends the run through GameFail and reports
	/// Damage to the caller.
	/// </summary>
	public AttackObjReturnEnum AttackPlayer(Rect aRect){
		if (player.CheckAttack (aRect)) {
			GameFail ();
			return AttackObjReturnEnum.Damage;
		}
		return AttackObjReturnEnum.None;
	}
	
	public AttackObjReturnEnum AttackEnemy(Rect aRect){
		return enemy.CheckAttack (aRect);
	}
	
	public void InputLeft() {
		player.MoveLeft ();
	}
	
	public void InputRight() {
		player.MoveRight ();
	}
	
	public void InputAttack() {
		player.MoveAttack();
	}
	
	public void InputJump() {
		player.MoveJump();
	}

	public bool IsStart(){
		return isStart;
	}

	public bool IsStopping(){
		return gameStop;
	}

	public bool IsFinish(){
		return isFinish;
	}

	/// <summary>
	/// Sets the pause flag read at the top of Update; GameRestart clears it.
	/// </summary>
	public void GameStop(){
		gameStop = true;
	}

	public void GameRestart(){
		gameStop = false;
	}

	// -------------------------------------------
	//
	//				Close Methods
	//
	// -------------------------------------------

	public void Close(){
		// Setting isClosing first stops Update while the coroutine or scene load runs.
		isClosing = true;
		switch (StaticData.actionState) {
		case ActionStateEnum.Play:
			// confMsg exists only if a confirm dialog was built, as when No is clicked in the
			// retry dialog.
			if(confMsg != null){
				confMsg.text = "ゲームサーバにアクセス中...\n";
			}
			// The server update is sent in Play mode only; Test mode returns to the editor without
			// it.
			StartCoroutine(UpdateUserInfo());
			break;
		case ActionStateEnum.Test:
			FadeManager.Instance.LoadLevel("mapedit", 0.5f);
			break;
		}
	}

	public IEnumerator UpdateUserInfo(){
		// Connect is awaited as a nested coroutine before anything is sent.
		var w = new WebSocket(new System.Uri(WebSocketManager.ServerGetURI));
		yield return StartCoroutine(w.Connect ());

		// The fields are joined with commas, and the value of SecurityManager.GetHmacMd5 for the
		// whole string is appended with no separator.
		var wSendData = "update," + UserInfo.id + "," + UserInfo.srvId + "," + UserInfo.name + "," + StaticData.dataFile.id + "," + StaticData.playCount + "," + StaticData.goalCount + "," + FileManager.GetTotalGoal();
		wSendData += SecurityManager.GetHmacMd5(wSendData);
		w.SendString(wSendData);
		
		var wResult = string.Empty;
		var wTime = Time.realtimeSinceStartup;
		// Polls once per frame until a reply arrives, the socket reports an error, or
		// WebSocketManager.TimeOut seconds of real time pass. The reply itself is not used.
		while(true){
			wResult = w.RecvString ();
			if(wResult != null){
				break;
			}else if(w.Error != null){
				break;
			}else if(Time.realtimeSinceStartup - wTime > WebSocketManager.TimeOut){
				break;
			}
			yield return 0;
		}
		w.Close();
		
		// The menu loads whatever the outcome, so a failed update is not retried.
		FadeManager.Instance.LoadLevel("menu", 1.0f);			
	}

	/// <summary>
	/// On a first clear, marks the stage cleared, stores the time in frames, saves the list and
	/// shows the five-button rank panel. isClosed stops the main loop meanwhile.
	/// </summary>
	void FirstGoal(){
		StaticData.dataFile.cleard = true;
		StaticData.dataFile.goalTime = TIME_MAX - time;
		FileManager.WriteDataList ();
		isClosed = true;
		goalObj = Instantiate (goalPrefab);
		goalObj.transform.SetParent(GameObject.Find("Canvas").transform);
		goalObj.transform.localPosition = Vector3.zero;
		goalObj.transform.localScale = Vector3.one;
		goalObj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
		goalObj.transform.FindChild("1").GetComponent<Button>().onClick.AddListener(OnGoal1Click);
		goalObj.transform.FindChild("2").GetComponent<Button>().onClick.AddListener(OnGoal2Click);
		goalObj.transform.FindChild("3").GetComponent<Button>().onClick.AddListener(OnGoal3Click);
		goalObj.transform.FindChild("4").GetComponent<Button>().onClick.AddListener(OnGoal4Click);
		goalObj.transform.FindChild("5").GetComponent<Button>().onClick.AddListener(OnGoal5Click);
	}

	public void OnGoal1Click(){
		StartCoroutine(StageFirstGoalRegist(1));
	}
	public void OnGoal2Click(){
		StartCoroutine(StageFirstGoalRegist(2));
	}
	public void OnGoal3Click(){
		StartCoroutine(StageFirstGoalRegist(3));
	}
	public void OnGoal4Click(){
		StartCoroutine(StageFirstGoalRegist(4));
	}
	public void OnGoal5Click(){
		StartCoroutine(StageFirstGoalRegist(5));
	}

	public IEnumerator StageFirstGoalRegist(int aRank){
		// All five buttons are disabled first, so one click sends one rank.
		for (int i = 1; i <= 5; i++) {
			goalObj.transform.FindChild (i.ToString()).GetComponent<Button>().enabled = false;
		}

		var w = new WebSocket(new System.Uri(WebSocketManager.ServerGetURI));
		yield return StartCoroutine(w.Connect ());

		// Sends the chosen rank, 1 to 5, and the clear time in frames, signed the same way as the
		// UpdateUserInfo message.
		var wSendData = "clear_rank," + UserInfo.id + "," + UserInfo.srvId + "," + StaticData.dataFile.id + "," + aRank.ToString() + "," + (TIME_MAX - time);
		wSendData += SecurityManager.GetHmacMd5(wSendData);
		w.SendString(wSendData);
		
		var wResult = string.Empty;
		var wTime = Time.realtimeSinceStartup;
		while(true){
			wResult = w.RecvString ();
			if(wResult != null){
				break;
			}else if(w.Error != null){
				break;
			}else if(Time.realtimeSinceStartup - wTime > WebSocketManager.TimeOut){
				break;
			}
			yield return 0;
		}
		w.Close();

		// The panel is removed and the retry dialog follows, whatever the server replied.
		Destroy (goalObj);
		Retry ();
	}

	void Clear(){
		// Update Time
		if(StaticData.dataFile.goalTime == 0 || StaticData.dataFile.goalTime > TIME_MAX - time){
			StaticData.dataFile.goalTime = TIME_MAX - time;
			FileManager.WriteDataList ();
			// isClosed stops the main loop while the new time is sent, as in FirstGoal.
			isClosed = true;
			StartCoroutine(StageGoalRegist());
		}else{
			Retry();
		}
	}

	public IEnumerator StageGoalRegist(){
		var w = new WebSocket(new System.Uri(WebSocketManager.ServerGetURI));
		yield return StartCoroutine(w.Connect ());
		
		// Reports the new best time in frames; the reply is ignored and Retry follows.
		var wSendData = "clear," + UserInfo.id + "," + UserInfo.srvId + "," + StaticData.dataFile.id + "," + (TIME_MAX - time);
		wSendData += SecurityManager.GetHmacMd5(wSendData);
		w.SendString(wSendData);
		
		var wResult = string.Empty;
		var wTime = Time.realtimeSinceStartup;
		while(true){
			wResult = w.RecvString ();
			if(wResult != null){
				break;
			}else if(w.Error != null){
				break;
			}else if(Time.realtimeSinceStartup - wTime > WebSocketManager.TimeOut){
				break;
			}
			yield return 0;
		}
		w.Close();

		Retry ();		
	}

	void Retry(){
		// Keeps Update stopped while the dialog is open.
		isClosed = true;
		confObj = Instantiate (confPrefab);
		confObj.transform.SetParent(GameObject.Find("Canvas").transform);
		confObj.transform.localPosition = Vector3.zero;
		confObj.transform.localScale = Vector3.one;
		confObj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
		
		confMsg = confObj.transform.FindChild("Message").FindChild("Text").GetComponent<Text>();
		confYes = confObj.transform.FindChild("YesButton").GetComponent<Button>();
		confNo = confObj.transform.FindChild("NoButton").GetComponent<Button>();

		// The best time is converted from frames to seconds, so goalTime 2800 gives 46.667. Test
		// runs and stages with no recorded time get the plain question.
		if (StaticData.actionState == ActionStateEnum.Play && StaticData.dataFile.goalTime != 0) {
			confMsg.text = "自己ベスト：" + (StaticData.dataFile.goalTime / 60.0f).ToString("F3") + "秒\nもう一度チャレンジしますか？\n";
		}else{
			confMsg.text = "もう一度チャレンジしますか？\n";
		}

		// No goes through Close, which in Play mode sends the play counts before returning to the
		// menu.
		confYes.onClick.AddListener (OnRetryYesClick);
		confNo.onClick.AddListener (OnNoClick);
	}

	public void OnRetryYesClick(){
		AudioManager.Load ();
		AudioManager.BgmFadeout ();
		confYes.enabled = false;
		confNo.enabled = false;
		// Reloading the action scene starts a fresh run with the same StaticData selection.
		FadeManager.Instance.LoadLevel("action", 0.5f);
	}

	/// <summary>
	/// Test mode only: asks whether to upload the edited stage. Yes starts StageRegist, and No
	/// leaves through Close back to the editor.
	/// </summary>
	void StageSend(){
		isClosed = true;
		confObj = Instantiate (confPrefab);
		confObj.transform.SetParent(GameObject.Find("Canvas").transform);
		confObj.transform.localPosition = Vector3.zero;
		confObj.transform.localScale = Vector3.one;
		confObj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;

		confMsg = confObj.transform.FindChild("Message").FindChild("Text").GetComponent<Text>();
		confYes = confObj.transform.FindChild("YesButton").GetComponent<Button>();
		confNo = confObj.transform.FindChild("NoButton").GetComponent<Button>();
		
		confMsg.text = "ステージをゲームサーバへ送信しますか？\n一度送信すると、このステージは変更できません。";

		confYes.onClick.AddListener (OnSendYesClick);
		confNo.onClick.AddListener (OnNoClick);
	}

	public void OnSendYesClick(){
		confMsg.text = "ステージをゲームサーバへ送信中...\n";
		// Both buttons are disabled so the upload cannot start twice; StageRegist enables them
		// again on failure.
		confYes.enabled = false;
		confNo.enabled = false;
		StartCoroutine(StageRegist());
		AudioManager.Load ();
	}

	public IEnumerator StageRegist(){
		// Uses the registration URI and a binary payload from WebSocketManager.RegistData instead
		// of a signed text message.
		var w = new WebSocket(new System.Uri(WebSocketManager.ServerRegistURI));
		yield return StartCoroutine(w.Connect ());
		
		byte[] wSendData = WebSocketManager.RegistData();
		w.Send(wSendData);

		var wResult = string.Empty;
		var wTime = Time.realtimeSinceStartup;
		while(true){
			wResult = w.RecvString ();
			if(wResult != null){
				break;
			}else if(w.Error != null){
				break;
			}else if(Time.realtimeSinceStartup - wTime > WebSocketManager.TimeOut){
				break;
			}
			yield return 0;
		}
		w.Close();
		
		// An empty, missing or non-numeric reply counts as failure and the buttons are enabled again
		// to retry.
		int wSrvId;
		if (wResult == null || wResult == string.Empty || !int.TryParse (wResult, out wSrvId)) {
			confMsg.text = "送信に失敗しました。もう一度送信しますか？\n何度行っても失敗する場合は下記HPよりお問い合わせください。\nhttp://game-support.example/";
			confYes.enabled = true;
			confNo.enabled = true;
		} else {
			confMsg.text = "送信完了しました。\n";
			StaticData.editFile.cleard = true;
			// The reply is the stage's server id.
			StaticData.editFile.srvid = wSrvId;
			// The server id and cleared flag are saved to the edit list before Close returns to
			// the editor.
			FileManager.WriteEditList ();
			Close ();
		}

	}

	/// <summary>
	/// Both dialogs use this handler. Close then uses actionState to choose between the server
	/// update and the editor.
	/// </summary>
	public void OnNoClick(){
		confYes.enabled = false;
		confNo.enabled = false;
		Close ();
		AudioManager.Load ();
	}
}
