/*
 * Runs a driving game's menus, HUD and level flow. The state property is a byte state machine: it
 * calls the hide handler of the screen being left, then the show handler of the new one. Update
 * polls static flags each frame (failure, CheckCar.Success, lives and the touch buttons) to change
 * screens and to set the player vehicle's gear, accel, speed and steer. Button handlers mostly set
 * flags or state. The wheel, the pause tweens and the level picker depend on transforms and
 * positions that Awake caches. A level picked on the stage screen passes through _stageLevel into
 * ST_321, which hands straight on to ST_GAME.
 */
using UnityEngine;
using Prime31.GoKitLite;

public class GameUI : MonoBehaviour
{
		/// <summary>
		/// 1-based level being played, 1 to 24. Next, the stage buttons, ShowSuccess and HideTarget
		/// all read it.
		/// </summary>
		public static int LevelPlay = 1;
		/// <summary>
		/// Indices into originPosition; its ten slots, 0 to 9, match these constants one to one.
		/// </summary>
		private const byte POS_PAUSE = 0;
		private const byte POS_MENU = 1;
		private const byte POS_RESTART = 2;
		private const byte POS_RESUME = 3;
		private const byte POS_BRAKE = 4;
		private const byte POS_ACC = 5;
		private const byte POS_LEFT = 6;
		private const byte POS_RIGHT = 7;
		private const byte POS_PLAY = 8;
		private const byte POS_MORE = 9;
		/// <summary>
		/// Values held by _state. SUCCESS and STAGE are screen states too, numbered apart from the
		/// ST_ values.
		/// </summary>
		private const byte ST_MAIN = 0;
		private const byte ST_321 = 1;
		private const byte ST_GAME = 2;
		private const byte ST_OVER = 3;
		private const byte ST_PAUSE = 4;
		private const byte SUCCESS = 10;
		private const byte STAGE = 11;
		//玩家相机
		public VehicleCamera vc;
		//车
		public VehicleControl player;
		//UI
		public UICamera uiCamera;
		//状态
		private byte _state;
		//起始事件
		private float game_start_time;
		//总得到时间
		public float  allTime = 0;
		//完成界面
		private Transform success;
		/// <summary>
		/// StartGame clears it; Update sets it again when it sees CheckCar.Success.
		/// </summary>
		public static bool FinishTarget = true;
		
		//位置列表
		private Vector3[] originPosition = new Vector3[10];
		//界面元素
		private Transform Action;
		private Transform Ward;
		private Transform pauseBtn; 
		private Transform menuBtn;       
		private Transform restartBtn;
		private Transform resumeBtn;
		private Transform brakeBtn; 
		private Transform accBtn;
		private Transform playBtn;
		private Transform moreBtn;
		private Transform Life;
		private Transform TimeBtn;
		private Transform Set;
		//速度label
		private UILabel speed;
		//关卡目标
		private UILabel target;
		//321label
		private UILabel label321;
		//损坏进度
		private UISlider damage;
		//燃料
		private UISlider fuel;
		private Transform replay;
		public static bool GoGame = false;
		//游戏开始
		public static bool started = false;
		//生命数
		public static int lifeNum = 3;
		//前进后退
		public static bool rFlag = false;
		//加速控制
		public static bool accFlag = false;
		//左转
		public static bool leftFlag = false;
		//右转
		public static bool rightFlag = false;
		//暂停
		public static bool pause = false;
		//是否历史
		public static bool BACK_FOR = false;
		//是否在方向盘上
		public static bool isOnWheel = false;
		//圆角角度
		public static float DirAngle = 0;
		//转向盘旋转角度
		public static float actionAngle = 0;
		//无生命
		public static bool NO_LIFE = false;
		//转向盘旋转角度
		public static float angleAround = 0;
		//时间事件
		public UILabel time;
		/// <summary>
		/// Created on the first Update and reused after that. It calls UpdateTime once a second, is
		/// paused on entering ST_PAUSE and is resumed by HidePause.
		/// </summary>
		public TimerObj timer = null;
		//摄像机
		public Camera camera;
		//方向
		public static bool direction = false;
		//重玩
		public bool REPLAY = false;
		//是否换页
		public bool CHANGE = false;
		public static Vector3 StartPosition = Vector3.zero;
		// The 24 level bays, found in Awake while all are active, so that a hidden one is still found.
		public static GameObject[] targets = new GameObject[25];
		//失败
		public static bool failed = false;
		//开启音乐
		public static bool OPENMUSIC = true;
		/// <summary>
		/// Counts game-over screens; ShowGameOver shows an interstitial on every second one.
		/// </summary>
		private int failedCount;
		
		/// <summary>
		/// A handler may set state again. Entering ST_321 calls Show321, which sets ST_GAME; that
		/// nested call runs Hide321 and StartGame, so the screen ends in ST_GAME.
		/// </summary>
		public byte state {
				get { return _state; }
				set {
						if (_state == value)
								return;
						switch (_state) {
						case ST_MAIN:
								HideMain ();
								break;
						case ST_PAUSE:
								HidePause ();
								break;
						case ST_321:
								Hide321 ();
								break;
						case ST_GAME:
								StopGame ();
								break;
						case ST_OVER:
								HideGameOver ();
								break;
						case SUCCESS:
								HideSuccess ();
								break;
						case STAGE: 
								HideStage();
								break;
						default:
								break;
						}
						_state = value;
						switch (_state) {
						case ST_MAIN:
								ShowMain2 ();
								break;
						case ST_PAUSE:
								// Order on pausing: the flag and timer stop first, then the car is
								// halted, then the buttons tween away.
								pause = true;
								timer.Pause();
								Stop();
								ShowPause ();
								break;
						case ST_321:
								Show321 ();
								break;
						case ST_GAME:
								StartGame ();
								break;
						case ST_OVER:
								Stop();
								ShowGameOver ();
								break;
						case SUCCESS:
								Stop();
								ShowSuccess ();
								break;
						case STAGE:
								ShowStage();
								break;
						default:
								break;
						}
				}
		}

		/// <summary>
		/// Runs before any handler can use the cached transforms. _state is not set here, so it
		/// keeps its default 0, which is ST_MAIN and matches the main dialog that ShowMain opens.
		/// </summary>
		void Awake ()
		{
				UnityFacade.instance().init();
				Transform tmp = transform.Find ("GameUI");
				
				success = transform.Find("SuccessForm");
				success.gameObject.SetActive(false);
				
				Transform stage = transform.Find("stage");
				stage.gameObject.SetActive(false);
				
				Action = tmp.Find ("Action");
				Action.localEulerAngles = Vector3.zero;
				isOnWheel = false;
				Ward = tmp.Find ("Ward");
				pauseBtn = tmp.Find ("Pause");
				menuBtn = tmp.Find ("Menu");
				restartBtn = tmp.Find ("Restart");
				resumeBtn = tmp.Find ("Resume");
				brakeBtn = tmp.Find ("Brake");
				accBtn = tmp.Find ("Acc");
				Life = tmp.Find ("Life");
				TimeBtn = tmp.Find ("Time"); 
				time = TimeBtn.Find("time").GetComponent<UILabel>();
				tmp = transform.Find ("MainDlg");
				playBtn = tmp.Find ("Play");
				moreBtn = tmp.Find ("More");
				
				// The restart, resume, left and right slots stay zero. The pause tweens read these
				// slots to return the buttons to their resting places.
				originPosition [POS_PAUSE] = pauseBtn.localPosition;
				originPosition [POS_BRAKE] = brakeBtn.localPosition;
				originPosition [POS_ACC] = accBtn.localPosition;
				originPosition [POS_MENU] = menuBtn.localPosition;
				originPosition [POS_PLAY] = playBtn.localPosition;
				originPosition [POS_MORE] = moreBtn.localPosition;
				PlayData.Init();
				// Fills slots 1 to 24 and leaves index 0 null, matching LevelPlay's 1-based range.
				for (int i = 1; i <= 24; i++)
						targets [i] = GameObject.Find ("target" + i.ToString ());
				ShowMain ();
				
		}
		
		void Start ()
		{
				UnityFacade.instance().hideBanner();
				UnityFacade.instance().showInterstitial();
		}
		
		//显示时间
		public void UpdateTime ()
		{
				// Each timer tick adds 1, so allTime counts whole seconds: after 75 ticks it holds
				// 75.
				allTime += 1;
				time.text = TrainTool.Utils.TimeUtil.FormatSecondToString((int)(allTime), true);
				
		}
		
		//按钮式控制
		public void ActionWheel ()
		{
				// A touch counts only inside the rectangle whose screen-space top-left is the left
				// marker and bottom-right is the right marker. If several touches qualify, the
				// last one wins; if none does, touchPosition keeps its previous value.
				center = camera.WorldToScreenPoint (transform.Find ("GameUI/Action/center").position);
				if (Input.touchCount > 0) {
						for (int i = 0; i < Input.touchCount; i++) {
								if (Input.GetTouch (i).position.x >= camera.WorldToScreenPoint (transform.Find ("GameUI/left").position).x) {
										if (Input.GetTouch (i).position.y <= camera.WorldToScreenPoint (transform.Find ("GameUI/left").position).y) {
												if (Input.GetTouch (i).position.x <= camera.WorldToScreenPoint (transform.Find ("GameUI/right").position).x) {
														if (Input.GetTouch (i).position.y >= camera.WorldToScreenPoint (transform.Find ("GameUI/right").position).y) {
																touchPosition = Input.GetTouch (i).position;
														}
												}
										}
								}
						}
				}
				
				// Unsigned angle between the previous and the current touch direction, measured
				// from the wheel centre; angle_360 supplies the sign.
				float forCenterAngle = Vector3.Angle (lastPosition - center, touchPosition - center);
		
				// Example: a quarter turn counterclockwise adds +90. The clamp below then limits
				// the wheel to one full turn each way.
				actionAngle += angle_360 (lastPosition - center, touchPosition - center) * forCenterAngle;
				
			actionAngle = Mathf.Clamp (actionAngle, -360, 360);
			Action.localEulerAngles = new Vector3 (0, 0, actionAngle);
			// Maps the angle to steer in -1..1 with the sign flipped: actionAngle 90 gives steer
			// -0.25, and -360 gives 1.
			player.steer = -actionAngle / 360;
		
				// Kept so the next frame measures only the new movement.
				lastPosition = touchPosition;
		}
		
	/// <summary>
	/// center and touchPosition are screen-space points; OnTouch seeds lastPosition from the mouse
	/// position.
	/// </summary>
	public Vector3 center = Vector3.zero;
	private Vector3 lastPosition = Vector3.zero;
	public Vector3 touchPosition = Vector3.zero;
	public Vector3 obs = Vector3.zero;
	
	/// <summary>
	/// 生命状态显示
	/// </summary>
		public void LifeShow ()
		{
				// Handles only 0 to 3; any other count leaves the icons as they are. Case 0 moves
				// to ST_OVER and sets NO_LIFE, which stops Update calling this again.
				switch (lifeNum) {
				case 3:
						Life.Find ("life1").gameObject.SetActive (true);
						Life.Find ("life2").gameObject.SetActive (true);
						Life.Find ("life3").gameObject.SetActive (true);
						break;
				case 1:
					Life.Find ("life1").gameObject.SetActive(false);
					Life.Find ("life2").gameObject.SetActive(false);
					Life.Find ("life3").gameObject.SetActive(true);
						break;
				case 2:
					Life.Find ("life1").gameObject.SetActive(false);
					Life.Find ("life2").gameObject.SetActive(true);
					Life.Find ("life3").gameObject.SetActive(true);
						break;
				case 0:
					Life.Find ("life1").gameObject.SetActive(false);
					Life.Find ("life2").gameObject.SetActive(false);
					Life.Find ("life3").gameObject.SetActive(false);
						state = ST_OVER;
						NO_LIFE = true;
						break;

				}
		}
	//update
		void Update ()
		{
				if (isOnWheel) {
						center = camera.WorldToScreenPoint (transform.Find ("GameUI/Action/center").position);
						ActionWheel ();
				}
				
				//"生命值”
				if (!NO_LIFE) {
						// Runs every frame while lives remain, so the icons follow any change to
						// lifeNum.
						LifeShow ();
				}
				
				//当车超出屏
				if (failed) {
						// Repeats every frame while failed holds; after the first time the setter
						// sees the same value and returns.
						state = ST_OVER;
				}
				
				//每秒
				if (timer == null) {
						// A repeat count of int.MaxValue keeps it firing for the rest of the
						// session in practice.
						timer = IceTimer.Start(1.0f, int.MaxValue, UpdateTime,null, true);
				}
				
				//目标检查
				if (CheckCar.Success) {
					
						// Entering SUCCESS runs ShowSuccess, which records progress. The flag is
						// cleared afterwards so the next frame does not enter it again.
						state = SUCCESS;
						//关卡目标
						CheckCar.Success = false ;
						
						FinishTarget = true;
						Action.localEulerAngles = Vector3.zero;
				}
				// Back or menu key: during countdown, play or pause it shows an interstitial and
				// pauses. On the level picker it is ignored. On any other screen it saves
				// preferences and quits.
				switch (_state) {
				case ST_321:
				case ST_GAME:
				case ST_PAUSE:
						if (Input.GetKeyDown (KeyCode.Escape)
			    || Input.GetKeyDown (KeyCode.Menu)) {
								UnityFacade.instance().showInterstitial ();
								state = ST_PAUSE;
						} 
						break;
                case STAGE:
								break;
                default:
                     if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown (KeyCode.Menu)) {
                         PlayerPrefs.Save ();
						UnityFacade.instance().showInterstitial ();
						UnityFacade.instance().quit ();
                    }								
                     break;     
				}
				switch (_state) {
				case ST_GAME:
						// Brake held. From gear 0 the car goes to gear 1 with accel 0. In another
						// gear, accel at or above -0.5 becomes -0.6, and below that it returns to
						// 0 in gear 1, so while held accel alternates between -0.6 and 0 on
						// successive frames.
						if (rFlag) {
								if (player.currentGear == 0) {
										player.accel = 0;
										player.currentGear = 1;
										player.brake = false;
								} else {
										if (player.accel >= -0.5f) {
												player.accel = -0.6f;
										} else {
												player.currentGear = 1;
												player.accel = 0f;

										}
								}
						} else if (accFlag) {
								// When BackWard.BACK_FOR is set, the car is forced into gear 0 and
								// creeps backward at accel 0.05.
								if (BackWard.BACK_FOR) {
										player.currentGear = 0;
										if (player.currentGear == 0) {
												player.accel = 0.05f;
												player.currentGear = 0;
												player.brake = false;
										} else {
												if (player.accel >= -0.05f) {
														player.accel -= 0.1f;
												} else {
														player.currentGear = 0;
														player.accel = -0.05f;
												}
										}	
								} else {

										// From rest (accel under 0.05) the car gets accel 1 and
										// speed 6 at once. Above that threshold, accel is left to
										// the vehicle.
										if (player.accel < 0.05f) {
												player.accel = 1;
												player.speed = 6;
										}
								}
						} else {

								// With no pedal held, accel -0.05 slows the car until speed drops
								// under 1; then accel is set to 0.
								if (player.speed >= 1f) {
										player.accel = -0.05f;
								} else {
										player.accel = 0;
								}
								
						}
						// A car below y 0 has left the track, and the run ends.
						if (player.transform.position.y < 0) {
								state = ST_OVER;
						}
						break;
				default:
						break;
				}
		}
		
		/// <summary>
		/// The parameter is the focus flag and hides the static pause field. Losing focus during
		/// countdown or play pauses the game.
		/// </summary>
		void OnApplicationFocus (bool pause)
		{
				if (!pause) {
						switch (_state) {
						case ST_321:
						case ST_GAME:
								state = ST_PAUSE;
								break;
                         case STAGE:
						    break;
						default:
								break;
						}
				}
		}
	/// <summary>
	/// 暂停点击
	/// </summary>
		public void OnPauseClick ()
		{
						UnityFacade.instance().showInterstitial();
						state = ST_PAUSE;
		}
	
	/// <summary>
	/// 加速松开
	/// </summary>
		public void OnAccUp ()
		{
				accFlag = false;
		}
		
	/// <summary>
	/// 按加速
	/// </summary>
		public void OnAccDown ()
		{
				accFlag = true;
		}
	
	/// <summary>
	/// 按刹车
	/// </summary>
		public void OnBrakeDown ()
		{
				rFlag = true;
		}
		
	/// <summary>
	/// 刹车松开
	/// </summary>
		public void OnBrakeUp ()
		{
				// Releasing the brake also puts the car back into gear 1.
				player.currentGear = 1;
				rFlag = false;
		}
		
	/// <summary>
	/// 点击菜单
	/// </summary>
		public void OnMenuClick ()
		{
				Stop();
				state = ST_MAIN;	
		}
		
	/// <summary>
	/// 重来点击
	/// </summary>
		public void OnRestartClick ()
		{
				// The level checkers are reset for the current LevelPlay before the car and HUD
				// are reset.
				CheckCar.init(LevelPlay);
                FindStage.init(LevelPlay);
                RestartGame();
		}
		
	/// <summary>
	/// 复原点击
	/// </summary>
		public void OnResumeClick ()
		{
				// Sets _state directly instead of through the setter, so StartGame and its init
				// reset are skipped. The run continues with its time, lives and position kept.
				HidePause ();
				_state = ST_GAME;
		}
		
		public void OnReplay ()
		{
				state = ST_MAIN;
		}
		
		private bool _notShowAd = true;
		
	//开始游戏
		void StartGame ()
		{
				// init leaves the player paused, so isPause is cleared only after it; in the other
				// order the car would stay frozen.
				UnityFacade.instance().hideBanner();
				transform.Find ("GameUI").gameObject.SetActive (true);
				Action.localEulerAngles = Vector3.zero;
				init ();
				GoGame = true;
				//任务相关
				FinishTarget = false;
				player.isPause = false;
		}
		
	//暂停游戏
		void StopGame ()
		{
		player.isPause = true;
		}

		/// <summary>
		/// Resets the controls, the wheel, lives to 3, time and BackWard.BACK_FOR, then restarts
		/// the vehicle paused. A caller that wants it moving clears isPause afterwards, as
		/// StartGame does.
		/// </summary>
		void init ()
		{
				Action.localEulerAngles = Vector3.zero;
				//转向角设0
				player.speed = 0;
				player.accel = 0;
				player.steer = 0;
				leftFlag = false;
				rightFlag = false;
				accFlag = false;
				rFlag = false;
				
				isOnWheel = false;
				//恢复
				player.restart();
				player.isPause = true;
				NO_LIFE = false;
				allTime = 0;
				lifeNum = 3;
				BackWard.BACK_FOR = false;
				started = true;
				player.gameObject.SetActive(true);
				player.enabled = true;
				
		}
		
		public void RestartGame ()
		{
		// Trace from ST_PAUSE: init and HidePause run here, then setting ST_GAME runs HidePause
		// again as the exit handler, plus StartGame, which calls init a second time. If state is
		// already ST_GAME, the setter returns early and only the resets here apply.
		init ();
		BackWard.BACK_FOR = false;
                time.text = TrainTool.Utils.TimeUtil.FormatMilliSecondsToString(0, 2, false);
				HidePause ();
                restart();
				state = ST_GAME;
		}
		
		public void restart()
		{
		player.restart();
		player.gameObject.SetActive(true);
		player.enabled = true;
		}
		public void OnReply ()
		{
				// Clears the controls and shows the main menu without changing _state.
				Action.localEulerAngles = Vector3.zero;
				leftFlag = false;
				rightFlag = false;
				accFlag = false;
				rFlag = false;
				player.accel = 0;
				player.speed = 0;
				
				ShowMain2 ();
				player.restart ();
		}
		
	//停车
	public void Stop ()
	{
		
		// Zeroes motion only and drops the wheel. Flags such as accFlag stay set, so callers
		// ending a run clear them separately, as ShowGameOver does.
		player.speed = 0;
		player.accel = 0;
		player.steer = 0;
		isOnWheel = false;
	}
	
		public void OnTouch (GameObject obj)
		{
		// Only the wheel object "Action" reacts. lastPosition is seeded from the mouse so the
		// first ActionWheel frame measures from the touch-down point.
		switch (obj.name) {
                case ("Action"):
                isOnWheel = true;
                lastPosition = Input.mousePosition;
                break;
		}
		}
		
		public void OnWheelOut (GameObject obj)
		{
		// Steer is zeroed at once, and the wheel turns back by -actionAngle as a relative tween
		// over 0.5 s after a 0.1 s delay. actionAngle is reset only when the tween completes.
		// Example: a wheel at 120° rotates by -120° to rest.
		switch (obj.name) {
                case ("Action"):
						isOnWheel = false;
					player.steer = 0f;
					angleAround = - actionAngle;
					
					GoKitLite.instance.rotationTo (Action , 0.5f , new Vector3(0,0,angleAround) , 0.1f ,GoKitLiteEasing.Linear.EaseNone , true).setCompletionHandler( c => {
						actionAngle = 0f;
						angleAround = 0f;
						player.steer = 0f;
					});
					break;
		}

		}
		
		int angle_360 (Vector3 from_, Vector3 to_)
		{
				// Gives +1 when the cross product's z is positive, which is counterclockwise in
				// screen space with y up. Any other case gives -1, including parallel vectors.
				Vector3 v3 = Vector3.Cross (from_, to_);
		if (v3.z > 0)
			return 1;
		else
			return -1;
		}
		
	public void OnBackToMain(){
					// Hides both panels directly, because the setter hides only the panel of the
					// state being left.
					HideStage();
                  	HideSuccess();
					state = ST_MAIN;
	}
	
		public void changeStageLevel ()
		{
				// Switches between the two pages of twelve level buttons; CHANGE true means page
				// two, levels 13 to 24.
				if (!CHANGE) {
						CHANGE = true;
						transform.Find ("stage/button1").gameObject.SetActive (false);
						transform.Find ("stage/button2").gameObject.SetActive (true);
				} else {
						CHANGE = false;
						transform.Find ("stage/button1").gameObject.SetActive (true);
						transform.Find ("stage/button2").gameObject.SetActive (false);
				}
		}

	public void stageLevel (GameObject obj)
	{
		// Button names carry a two-digit index after a six-character prefix, so "button05" gives
		// 5; page two adds 12. Only green labels, set by ShowStage, respond. Example: button05 on
		// page one plays level 6, and button03 on page two plays level 16.
		if (!CHANGE) {
			if (transform.Find ("stage/button1/" + obj.name + "/Label").GetComponent<UILabel> ().color == Color.green) {
				_stageLevel (int.Parse (obj.name.Substring (6)));
			}
		} else {
			if (transform.Find ("stage/button2/" + obj.name + "/Label").GetComponent<UILabel> ().color == Color.green) {
				Debug.Log (int.Parse (obj.name.Substring (6)));
				int num = int.Parse (obj.name.Substring (6)) + 12;
				_stageLevel (num);
			}
		}
	}

	private void _stageLevel(int level) {
                // Turns a 0-based button index into the 1-based LevelPlay. It then resets the
                // checkers, lives and time, and enters ST_321, which goes on to ST_GAME.
                LevelPlay = level + 1;
                if (LevelPlay > 0){
                    CheckCar.init(LevelPlay);
                    FindStage.init(LevelPlay);
                    player.restart();
                    player.isPause = true;
                    NO_LIFE = false;
                    allTime = 0;
                    lifeNum = 3;
                    started = true;
                    state = ST_321;
                }
            
	}

	//下一关
	public void Next ()
	        {
					success.gameObject.SetActive(false);
					// After level 24 this returns to the menu. Otherwise the level number is
					// passed before the increment, and as a 0-based index it names the next level:
					// with LevelPlay 3, _stageLevel(3) sets LevelPlay to 4.
					if(LevelPlay >= 24) {
					   OnBackToMain();
					}
					else {
						_stageLevel(LevelPlay++);
					}

	        }
	//开始按钮成功点击
	public void OnPlayClick()
	{
	// The play button opens the level picker.
	state = STAGE;
	}
	public  void Gift(){
	}
	public  void MoreGame(){
	}
	//开关音乐
	public void Music(){
		// Toggles the flag and swaps the two icons; player.Music is called in both branches.
		if (OPENMUSIC) {
			OPENMUSIC = false;
			transform.Find ("MainDlg/Music/Music").gameObject.SetActive (false);
			transform.Find ("MainDlg/Music/closeMusic").gameObject.SetActive (true);
			player.Music ();
		} else {
			OPENMUSIC = true;
			transform.Find ("MainDlg/Music/Music").gameObject.SetActive (true);
			transform.Find ("MainDlg/Music/closeMusic").gameObject.SetActive (false);
			player.Music ();
		}
	}
	
	//显示游戏结束界面
	void ShowGameOver ()
		{
		Stop();
		GoKitLite.instance.stopAllTweens(false);
		// The first failure skips the ad; the second shows it and resets the count, and so on.
		failedCount++;
		if(failedCount > 1) {
			failedCount = 0;
			UnityFacade.instance().showInterstitial();
		}
		// Clears input flags so a button held when the run ended does not drive the next run.
		leftFlag = false;
		rightFlag = false;
		accFlag = false;
		rFlag = false;
		player.stop();
		Transform tmp = transform.Find ("fail");
		// The fail panel pops from 0.2 scale to full size over 0.3 s.
		tmp.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		GoKitLite.instance.scaleTo(tmp, 0.3f, Vector3.one, 0, GoKitLiteEasing.Back.EaseOut, false);
		tmp.gameObject.SetActive (true);
		player.isPause = true;
		tmp.Find ("replay").gameObject.SetActive (true);
		transform.Find ("GameUI").gameObject.SetActive (false);
		}
		
		void HideGameOver ()
		{
		player.isPause = true;
		transform.Find ("fail").gameObject.SetActive (false);
		}
		
	//显示暂停界面
		void ShowPause ()
		{	
		player.isPause = true;
		// The menu button slides to x 0. The pause, brake and accelerate buttons move by twice
		// their resting y, so one resting at y -200 goes to -600, further out in the same
		// direction.
		GoKitLite.instance.localPositionTo (menuBtn, 0.7f, new Vector3 (0, originPosition [POS_MENU].y, originPosition [POS_MENU].z), 0, GoKitLiteEasing.Back.EaseOut, false);
		GoKitLite.instance.localPositionTo (pauseBtn, 0.7f, originPosition [POS_PAUSE] + new Vector3(0,originPosition [POS_PAUSE].y*2,0), 0, null, false);
		GoKitLite.instance.localPositionTo (brakeBtn, 0.7f, originPosition [POS_BRAKE] + new Vector3(0,originPosition [POS_BRAKE].y*2,0), 0, null, false);
		GoKitLite.instance.localPositionTo (accBtn, 0.7f, originPosition [POS_ACC] + new Vector3(0,originPosition [POS_ACC].y*2,0), 0, null, false);
		Action.gameObject.SetActive (false);
		Ward.gameObject.SetActive (false);
		Life.gameObject.SetActive(false);
		TimeBtn.gameObject.SetActive(false);
	}
		
		void HidePause ()
		{
		// Running tweens are stopped before the four buttons tween back to their Awake positions.
		// This also resumes the timer, so Update must have created it first.
		GoKitLite.instance.stopAllTweens(true);
		player.isPause = false;
		GoKitLite.instance.localPositionTo (menuBtn, 0.5f, originPosition [POS_MENU], 0, GoKitLiteEasing.Back.EaseOut, false);
		GoKitLite.instance.localPositionTo (pauseBtn, 0.5f, originPosition [POS_PAUSE], 0, null, false);
		GoKitLite.instance.localPositionTo (brakeBtn, 0.5f, originPosition [POS_BRAKE], 0, null, false);
		GoKitLite.instance.localPositionTo (accBtn, 0.5f, originPosition [POS_ACC], 0, null, false);
		transform.Find ("GameUI").gameObject.SetActive (true);
		Action.gameObject.SetActive (true);
		Ward.gameObject.SetActive (true);
		Life.gameObject.SetActive(true);
		TimeBtn.gameObject.SetActive(true);
		pause = false;
		timer.Resume();
		}
		
	//显示321
		void Show321 ()
		{
		// Hides the picker and restarts the car, then moves straight on to ST_GAME.
		transform.Find ("stage").gameObject.SetActive(false);
		player.isPause = true;
		restart ();
		state = ST_GAME;
		}
		
		void Hide321 ()
		{
		}
		
		void ShowMain ()
		{
				// Called from Awake. Unlike ShowMain2, it neither tweens the play button nor
				// touches the player.
				UnityFacade.instance().showBanner(UnityFacade.BannerPos.Middle_Top);	 
				Transform tmp = transform.Find ("MainDlg");
		tmp.gameObject.SetActive (true);
				transform.Find ("GameUI").gameObject.SetActive (false);
		}
		
		void ShowMain2 ()
		{
				UnityFacade.instance ().showBanner (UnityFacade.BannerPos.Middle_Top);
				player.isPause = true;
				Transform tmp = transform.Find ("MainDlg");
				Vector3 vec = originPosition [POS_PLAY];
				// The play button starts off-screen at x -900 and slides back to its recorded
				// spot.
				vec.x = -900;
				playBtn.localPosition = vec;
				GoKitLite.instance.localPositionTo (playBtn, 0.5f, originPosition [POS_PLAY], 0, GoKitLiteEasing.Back.EaseOut, false);
				tmp.gameObject.SetActive (true);
				transform.Find ("GameUI").gameObject.SetActive (false);
				Action.localEulerAngles = Vector3.zero;
		}
		
		void HideMain ()
		{
		GoKitLite.instance.stopAllTweens(false);
		Vector3 vec = originPosition [POS_PLAY];
		// On leaving, the play button slides out to x 900.
		vec.x = 900;
		GoKitLite.instance.localPositionTo (playBtn, 0.5f, vec, 0, GoKitLiteEasing.Back.EaseIn, false);
		transform.Find ("MainDlg").gameObject.SetActive (false);
		}
		
	//通关
		public void ShowSuccess ()
		{
		GoKitLite.instance.stopAllTweens(false);
		UnityFacade.instance().showInterstitial ();
		transform.Find ("GameUI").gameObject.SetActive (false);
		Stop ();
		success.gameObject.SetActive(true);

		// PlayData.level counts unlocked levels. Finishing the highest unlocked one raises it by
		// one, so clearing level 3 with 3 unlocked makes it 4. At 24 or above it is held at 24 and
		// saved.
		allTime = 0;
                        if (PlayData.level >= 24){
                            PlayData.level = 24;
                            PlayData.UpdateLevel(PlayData.level);
                        }else{
						if (LevelPlay == PlayData.level) {

                            PlayData.level++;
                            PlayData.UpdateLevel(PlayData.level);
                        }
					   Debug.Log ("==" + LevelPlay);
					}
		}
		
		public void HideSuccess(){
		transform.Find ("SuccessForm").gameObject.SetActive (false);
		}

		public void ShowStage(){
		transform.Find ("stage").gameObject.SetActive(true);
			//显示已经解锁的关卡数
			for (int i = 0; i < 24; i++) {
				// Index i stands for level i + 1. Indices below PlayData.level are unlocked and
				// green, the rest black. Names pad indices under 10 with a zero, as in "button07".
				if( i >= PlayData.level) {


					if( i < 12) {
						if(i < 10) {
							transform.Find ("stage/button1/button0" + i.ToString()+"/Label").GetComponent<UILabel>().color = Color.black;
						}
						else {
							transform.Find ("stage/button1/button" + i.ToString()+"/Label").GetComponent<UILabel>().color = Color.black;
						}

					}
					else {
						if(i - 12 < 10) {
							transform.Find ("stage/button2/button0" + (i - 12).ToString()+"/Label").GetComponent<UILabel>().color = Color.black;
						}
						else {
							transform.Find ("stage/button2/button" + (i- 12).ToString()+"/Label").GetComponent<UILabel>().color = Color.black;
						}

					}
				}
				else {
						if(i < 12) {
					        if(i < 10) {
							transform.Find ("stage/button1/button0" + i.ToString()+"/Label").GetComponent<UILabel>().color = Color.green;
							}
							else {
							transform.Find ("stage/button1/button" + i.ToString()+"/Label").GetComponent<UILabel>().color = Color.green;
							}

						}
						else {
							if(i - 12 < 10) {
							transform.Find ("stage/button2/button0" + (i - 12).ToString()+"/Label").GetComponent<UILabel>().color = Color.green;
							}
							else {
							transform.Find ("stage/button2/button" + (i- 12).ToString()+"/Label").GetComponent<UILabel>().color = Color.green;
							}

						}
				}
				
			}

			//换页显示
			if (PlayData.level <= 12) {
				CHANGE = false;
				transform.Find ("stage/button1").gameObject.SetActive (true);
				transform.Find ("stage/button2").gameObject.SetActive (false);
			} else {
				CHANGE = true;
				transform.Find ("stage/button1").gameObject.SetActive (false);
				transform.Find ("stage/button2").gameObject.SetActive (true);
			}
		
		}

		public void HideStage(){
		
		transform.Find ("stage").gameObject.SetActive(false);
		
		
		}
      
		public void HideTarget() {
			
			// Activates only the bay for LevelPlay and hides the other 23.
			for (int i = 1; i <= 24; i ++) {
				if (i == LevelPlay){
					targets[i].SetActive(true);
				} else{
					targets[i].SetActive(false);
				}
			}
		}

   }
