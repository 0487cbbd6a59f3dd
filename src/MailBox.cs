/*
 * A scene-wide event hub: one MailBox component, found or created on first use through a static
 * property, declares many public events and public Invoke methods that raise them with whatever
 * arguments the caller passes. Every event starts with an empty anonymous delegate, so raising one
 * that has no subscribers does nothing instead of throwing. Subscribers attach with += on
 * Instance, and senders call the matching Invoke method, because C# lets only the declaring class
 * raise an event. Nothing is queued or replayed, so a listener added after an Invoke call never
 * sees that announcement. Events are grouped by the delegate shape they carry: none, one, two or
 * three typed values, or an eight-int stat record.
 */
using UnityEngine;

public class MailBox : MonoBehaviour {
	
	#region singleton
	/// <summary>
	/// Cached component behind Instance. Unity's overloaded == treats a destroyed component as
	/// null, so once the cached MailBox is destroyed the next Instance read resolves a new one.
	/// </summary>
	private static MailBox _instance;
	
	/// <summary>
	/// Resolves in a fixed order: the cached instance, then any active MailBox already in the
	/// loaded scenes, then a MailBox added to an object named "--INSTANTIATED--", and finally a new
	/// object with that name. A MailBox placed in the scene by hand is picked up by the search,
	/// since nothing in this class assigns _instance on its own.
	/// </summary>
	public static MailBox Instance{
		get{
			if(_instance == null){
				// FindObjectOfType scans the loaded scenes, so this cost is paid only while the
				// cache is empty.
				_instance = (MailBox) FindObjectOfType(typeof(MailBox));
				
				if( _instance == null){ 
					// GameObject.Find matches by name and returns only active objects, so an
					// inactive container is treated as missing and a second one is created.
					GameObject container = GameObject.Find("--INSTANTIATED--");
					if(container != null){
						// The container may already hold other components; this only adds a
						// MailBox to it.
						_instance = container.AddComponent<MailBox>();
					}else{
						
						// Reached only when no MailBox exists and no container is found; the new
						// GameObject is named so the next lookup finds it.
						GameObject singleton = new GameObject();
						singleton.name = "--INSTANTIATED--";
						
						_instance = singleton.AddComponent<MailBox>();
					}
				}
			}
			// Every branch above either finds or adds a component, so this returns a non-null
			// MailBox unless an earlier lookup returned one that Unity later destroyed.
			return _instance;
		}
	}
	#endregion
	
	/// <summary>
	/// general announcements made by the game
	/// </summary>
	public delegate void BasicFunctions();
	/// <summary>
	/// Fixed argument order shared by both stat events at the end of the class; handlers must read
	/// the eight ints in exactly this order.
	/// </summary>
	public delegate void StatAnnouncement(int orbs, int coins, int marks, int score, int time, int position, int hasKing, int bombs);
	
	public event BasicFunctions GamePlayersSpawned = delegate {};
	public event BasicFunctions GameRaceBegins = delegate {};
	public event BasicFunctions CharacterChosenNextScreen = delegate {};
	
	public event BasicFunctions StartButtonPressed = delegate {};
	public event BasicFunctions JumpButtonDown = delegate {};
	public event BasicFunctions JumpButtonReleased = delegate {};
	public event BasicFunctions EnteredConfiguration = delegate {};
	public event BasicFunctions ExitedConfiguration = delegate {};
	public event BasicFunctions ExitingCameraAvoidZone = delegate {};
	
	public event BasicFunctions LoadingBegun = delegate {};
	public event BasicFunctions LoadingEnded = delegate {};
	public event BasicFunctions ResetCoordinatesCalled = delegate {};
	
	
	public event BasicFunctions RobotDamaged = delegate {};
	
	/// <summary>
	/// Each Invoke method runs its handlers synchronously, in subscription order, on the calling
	/// thread. An exception thrown by one handler stops the remaining handlers and propagates back
	/// to the caller.
	/// </summary>
	public void InvokeLoadingBegun(){
		LoadingBegun();
	}
	public void InvokeLoadingEnded(){
		LoadingEnded();

	}
	
	public void InvokeResetCoordinatesCalled(){
		ResetCoordinatesCalled();
	}
	
	public void InvokeEnteredConfiguration(){
		EnteredConfiguration();
	}
	public void InvokeExitedConfiguration(){
		ExitedConfiguration();
	}
	
	public void InvokeExitingCameraAvoidZone(){
		ExitingCameraAvoidZone();
	}
	
	public void InvokeGamePlayersSpawned(){
		GamePlayersSpawned();
	}
	
	public void InvokeGameRaceBegins(){
		GameRaceBegins();
	}
	
	public void InvokeCharacterChosenNextScreen(){
		CharacterChosenNextScreen();
	}
	
	public void InvokeStartButtonPressed(){
		StartButtonPressed();
	}
	
	public void InvokeJumpButtonDown(){
		JumpButtonDown();
	}
	
	public void InvokeJumpButtonReleased(){
		JumpButtonReleased();
	}
	
	/// <summary>
	/// The method name differs from the event it raises, RobotDamaged.
	/// </summary>
	public void InvokeRobotDamage(){
		RobotDamaged();
	}
	
	/// <summary>
	/// game announcements pertaining to current characters
	/// </summary>
	public delegate void SingleValue<in T>(T player);
	
	/// <summary>
	/// Carries the new pause state, true when pausing and false when resuming.
	/// </summary>
	public event SingleValue<bool> PausedGame = delegate {};
	
	public event SingleValue<string> AnnounceSuperPressed = delegate {};
	public event SingleValue<string> SuperHasBeenActivated = delegate {};
	public event SingleValue<string> AnnounceSuperActive = delegate {};
	public event SingleValue<string> AnnounceSuperInactive = delegate {};
	public event SingleValue<string> AnnouncePowerBarFull = delegate {};
	
	public event SingleValue<string> CharacterHasLooped = delegate {};
	public event SingleValue<string> CharacterHasDoubleJumped = delegate {};
	public event SingleValue<string> CharacterHasJumped = delegate {};
	public event SingleValue<string> CharacterHasDied = delegate {};
	
	public void InvokePausedGame(bool paused){
		PausedGame(paused);
	}
	
	public void InvokeAnnounceSuperPressed(string playerName){
		AnnounceSuperPressed(playerName);
	}
	
	public void InvokeSuperHasBeenActivated(string charName){
		SuperHasBeenActivated(charName);
	}
	
	public void InvokeAnnounceSuperActive(string charName){
		AnnounceSuperActive(charName);
	}
	public void InvokeAnnounceSuperInactive(string charName){
		AnnounceSuperInactive(charName);
	}
	
	public void InvokeAnnouncePowerBarFull(string charName){
		AnnouncePowerBarFull(charName);
	}
	
	/// <summary>
	/// The string is forwarded unchanged; the same parameter name is used for the looped,
	/// double-jumped, jumped and died events alike.
	/// </summary>
	public void InvokeCharacterHasLooped(string whoDied){
		CharacterHasLooped(whoDied);
	}
	public void InvokeCharacterHasDoubleJumped(string whoDied){
		CharacterHasDoubleJumped(whoDied);
	}
	public void InvokeCharacterHasJumped(string whoDied){
		CharacterHasJumped(whoDied);
	}
	public void InvokeCharacterHasDied(string whoDied){
		CharacterHasDied(whoDied);
	}
	
	/// <summary>
	/// Raised through InvokeChangeLanguage further down, not through a method named after the
	/// event.
	/// </summary>
	public event SingleValue<int> ChangeTextureLanguage = delegate {};
	
	public event SingleValue<int> NewTutorialAnnounced = delegate {};
	/// <summary>
	/// The event name is spelled as it stands here; subscribers and the method below must use the
	/// same spelling.
	/// </summary>
	public event SingleValue<int> NewTutuorialEntered = delegate {};
	public event SingleValue<int> NewTutorialExited = delegate {};
	
	public void InvokeNewTutorialAnnounced(int tutorial){
		NewTutorialAnnounced(tutorial);
	}
	public void InvokeNewTutuorialEntered(int tutorial){
		NewTutuorialEntered(tutorial);
	}
	public void InvokeNewTutorialExited(int tutorial){
		NewTutorialExited(tutorial);
	}
	
	public event SingleValue<string> NewCharacterSelected = delegate {};
	public event SingleValue<string> NewStageSelected = delegate {};
	
	public void InvokeNewCharacterSelected(string charName){
		NewCharacterSelected(charName);
	}
	
	public void InvokeNewStageSelected(string stageName){
		NewStageSelected(stageName);
	}
	
	public void InvokeChangeLanguage(int language){
		ChangeTextureLanguage(language);
	}
	
	/// <summary>
	/// AssignRoboReference and AssignDemonReference are raised by InvokeRobotAnnouncement and
	/// InvokeDemonAnnouncement, not by methods named after the events.
	/// </summary>
	public event SingleValue<Transform> AssignPlayerControls = delegate {};
	public event SingleValue<Transform> AssignRoboReference = delegate {};
	public event SingleValue<Transform> AssignDemonReference = delegate {};
	
	public void InvokeAssignPlayerControls(Transform player){
		AssignPlayerControls(player);
	}
	
	public event SingleValue<Vector2> JoyButtonHeld = delegate{};
	public event SingleValue<Vector2> JoyButtonReleased = delegate{};
	
	public event SingleValue<Vector2> JoyStickHorizontal = delegate {};
	public event SingleValue<Vector2> JoyStickReleased = delegate {};
	
	public event SingleValue<Camera> AnnounceMainCamera = delegate {};
	/// <summary>
	/// Raised by InvokeButtonAnimationOut and InvokeButtonAnimationIn, which pass a Camera as the
	/// argument.
	/// </summary>
	public event SingleValue<Camera> ObjectAnimationOut = delegate {};
	public event SingleValue<Camera> ObjectAnimationIn = delegate {};
	public event SingleValue<GameObject> AssignPlayer = delegate {};
	public event SingleValue<GameObject> NewCharacterCreated = delegate {};
	
	public event SingleValue<Collider> EnteredGrindingArea = delegate {};	
	public event SingleValue<Collider> LeftGrindingArea = delegate {};
	
	public void InvokeEnteredGrindingArea(Collider other){
		EnteredGrindingArea(other);
	}
	
	public void InvokeLeftGrindingArea(Collider other){
		LeftGrindingArea(other);
	}
	
	/// <summary>
	/// Paired enter/exit events for AI zones; each pair receives the same kind of Collider
	/// argument, so a handler can match the In and Out calls for one collider.
	/// </summary>
	public event SingleValue<Collider> AiInJump = delegate {};
	public event SingleValue<Collider> AiOutJump = delegate {};
	public event SingleValue<Collider> AiInStop = delegate {};
	public event SingleValue<Collider> AiOutStop = delegate {};
	public event SingleValue<Collider> AiInTrick = delegate {};
	public event SingleValue<Collider> AiOutTrick = delegate {};
	
	public event SingleValue<Collider> EnteredJellyZoneArea = delegate {};
	public event SingleValue<Collider> LeftJellyZoneArea = delegate {};
	
	public event SingleValue<GameObject> LoadNewSceneIn = delegate {};
	
	/// <summary>
	/// Raised by InvokeRobotFireMissile with the Transform it receives.
	/// </summary>
	public event SingleValue<Transform> RobotFireMissile = delegate {};
	
	public event SingleValue<Collider> HitSpike = delegate {};
	public event SingleValue<Collider> RacerEndGame = delegate {};
	
	public void InvokeButtonAnimationOut(Camera newState){
		ObjectAnimationOut(newState);
	}
	
	public void InvokeButtonAnimationIn(Camera newState){
		ObjectAnimationIn(newState);
	}
    
	public void InvokeJoyButtonHeld(Vector2 position){
		JoyButtonHeld(position);
	}
	
	public void InvokeJoyButtonReleased(Vector2 position){
		JoyButtonReleased(position);
	}

	public void InvokeJoyStickHorizontal(Vector2 position){
		JoyStickHorizontal(position);	
	}
	
	public void InvokeJoyStickReleased(Vector2 position){
		JoyStickReleased(position);
	}
	
	public void InvokeAnnounceMainCamera(Camera gameCamera){
		AnnounceMainCamera(gameCamera);
	}
	
	/// <summary>
	/// Invokes the new character created.
	/// </summary>
	/// <param name='rootPlayer'>
	/// the parent container of the new character created
	/// </param>
	public void InvokeNewCharacterCreated(GameObject rootPlayer){
		NewCharacterCreated(rootPlayer);
	}
	
	public void InvokeAssignPlayer(GameObject player){
		AssignPlayer(player);
	}
	
	public void InvokeLoadNewSceneIn(GameObject request){
		LoadNewSceneIn(request);
	}
	
	public void InvokeAiInJump(Collider who){
		AiInJump(who);
	}
	
	public void InvokeAiOutJump(Collider who){
		AiOutJump(who);
	}
	
	public void InvokeAiInStop(Collider who){
		AiInStop(who);
	}
	
	public void InvokeAiOutStop(Collider who){
		AiOutStop(who);
	}
	
	public void InvokeAiInTrick(Collider who){
		AiInTrick(who);
	}
	
	public void InvokeAiOutTrick(Collider who){
		AiOutTrick(who);
	}
	
	public void InvokeEnterJellyZone(Collider who){
		EnteredJellyZoneArea(who);
	}
	
	public void InvokeLeftJellyZone(Collider who){
		LeftJellyZoneArea(who);
	}
	
	public void InvokeRobotFireMissile(Transform robo){
		RobotFireMissile(robo);
	}
	
	public void InvokeRobotAnnouncement(Transform robo){
		AssignRoboReference(robo);
	}
	
	public void InvokeDemonAnnouncement(Transform demon){
		AssignDemonReference(demon);
	}
	
	public void InvokeHitSpike(Collider who){
		HitSpike(who);
	}
	
	public void InvokeRacerEndGame(Collider who){
		RacerEndGame(who);
	}
	
	public event SingleValue<bool> ChangeCameraToMain = delegate {};
	
	public void InvokeChangeCameraToMain(bool isMain){
		ChangeCameraToMain(isMain);
	}
	
	public event SingleValue<string> TrickComplete = delegate {};
	public event SingleValue<string> TrickLanded = delegate {};
	public event SingleValue<string> TrickCrashed = delegate {};
	
	public void InvokeTrickComplete(string charName){
		TrickComplete(charName);
	}
	
	public void InvokeTrickLanded(string charName){
		TrickLanded(charName);
	}
	
	public void InvokeTrickCrashed(string charName){
		TrickCrashed(charName);
	}
    
	/// <summary>
	/// dual value game announcements pertaining to one character
	/// </summary>
	public delegate void DualValues<in T, in TS>(T object1, TS object2);
	
	public event DualValues<Collider, Vector3> LaunchPlayerFromGround = delegate {};
	
	public void InvokeLaunchPlayerFromGround(Collider other, Vector3 atForce){
		LaunchPlayerFromGround(other, atForce);
	}
	
	public event DualValues<Collider, int> RacerOnLoop = delegate {};
	public event DualValues<Collider, int> RacerOnSplit = delegate {};
	public event DualValues<Collider, int> RacerOnQuickSplit = delegate {};
	public event DualValues<Collider, float> AiEnterSlowArea = delegate{};
	public event DualValues<Collider, float> AiExitsSlowArea = delegate{};
	
	public void InvokeAiEnterSlowArea(Collider charName, float toAmmount){
		AiEnterSlowArea(charName, toAmmount);
	}
	public void InvokeAiExitsSlowArea(Collider charName, float toAmmount){
		AiExitsSlowArea(charName, toAmmount);
	}
	
	
	public event DualValues<Collider, Transform> EnteredLazerZoneArea = delegate {};
	public event DualValues<Collider, Transform> RobotEnterMissileZone = delegate {};
	
	public event DualValues<string, CharacterTrick> PlayerTrickBegan = delegate {};
	
	public void InvokeTrickBegan(string charName, CharacterTrick trick){
		PlayerTrickBegan(charName, trick);
	}
		
	/// <summary>
	/// These methods raise events declared a few lines lower; member order does not matter in C#,
	/// so the events exist before any method runs.
	/// </summary>
	public void InvokePlayerSmashed(Collider whoDidDamage, Collider whoGotHurt){
		PlayerSmashed(whoDidDamage, whoGotHurt);
	}
	
	public void InvokePlayerHitPlayer(Collider whoDidDamage, Collider whoGotHurt){
		// The method name differs from the event it raises, BasicPlayerCollision.
		BasicPlayerCollision(whoDidDamage, whoGotHurt);
	}
	
	public void InvokePlayerBubbleHit(Collider whoDidDamage, Collider whoGotHurt){
		PlayerBubbleHit(whoDidDamage, whoGotHurt);
	}
	
	public void InvokeTrickForLane(Collider character, CharacterTrick toTrick){
		TrickForLane(character, toTrick);
	}
	
	public event DualValues<Collider, Collider> BasicPlayerCollision = delegate {};
	public event DualValues<Collider, Collider> PlayerSmashed = delegate {};
	public event DualValues<Collider, Collider> PlayerBubbleHit = delegate {};
	public event DualValues<Collider, Collider> PlayerLightningStrike = delegate {};
	public event DualValues<MaterialAnimator, bool> MaterialFinishedAnimating = delegate {};
	
	public event DualValues<Collider, CharacterTrick> TrickForLane = delegate {};
	
	public void InvokeMaterialFinishedAnimating(MaterialAnimator animator, bool animatedIn){
		MaterialFinishedAnimating(animator, animatedIn);
	}
	
	/// <summary>
	/// Argument order here is force first and Collider second, the reverse of the Collider-first
	/// two-value events above.
	/// </summary>
	public void InvokeInsideMovementZone(Vector3 addForce, Collider other){
		InsideMovementZone(addForce, other);
	}
	
	public event DualValues<Vector3 , Collider> EnteredRamp = delegate {};
	public event DualValues<Vector3 , Collider> ExitedRamp = delegate {};
	public event DualValues<Vector3 , Collider> InsideMovementZone = delegate {};
	
	public void InvokeRecievedPickUp(PickUpObject.PickUpType myType, int scoreGain){
		RecievedPickUp(myType, scoreGain);
	}
	
	public void InvokeAnnouncePickUp(PickUpObject.PickUpType myType){
		// Always sends 0 as the int, so AnnouncePickUp handlers receive only the pick-up type. For
		// example, InvokeAnnouncePickUp(t) reaches handlers as (t, 0), while
		// InvokeRecievedPickUp(t, 50) reaches RecievedPickUp handlers as (t, 50).
		AnnouncePickUp(myType,0);
	}
	
	public event DualValues<PickUpObject.PickUpType , int> RecievedPickUp = delegate {};
	public event DualValues<PickUpObject.PickUpType , int> AnnouncePickUp = delegate {};
	
	public void InvokeExitedRamp(Vector3 forceValue, Collider other){
		ExitedRamp(forceValue, other);
	}
	
	public void InvokeEnterLaserZone(Collider who, Transform parent){
		EnteredLazerZoneArea(who, parent);	
	}
	
	public void InvokeRobotEnteredMissileZone(Collider who, Transform zone){
		RobotEnterMissileZone(who, zone);
	}
	
	public void InvokeEnteredRamp(Vector3 forceValue, Collider other){
		EnteredRamp(forceValue, other);
	}
	
	/// <summary>
	/// These string-and-int events pair a name with a count or score; only PlayerRaceEnds gets its
	/// int from somewhere other than the caller.
	/// </summary>
	public event DualValues<string, int> PowerBarAmmount = delegate {};
	
	public event DualValues<string, int> AnnounceScore = delegate {};
	
	public event DualValues<string, int> TrickLandedAmmount = delegate {};
	
	public event DualValues<string, int> TrickFailedAmmount = delegate {};
	
	public event DualValues<string, int> PlayerRaceEnds = delegate {};
	
	public void InvokeAnnouncePowerBarAmmount(string charName, int ammount){
		PowerBarAmmount(charName, ammount);
	}
	
	public void InvokeAnnounceScore(string charName, int score){
		AnnounceScore(charName, score);
	}
	
	public void InvokeTrickLandedAmmount(string charName, int ammount){
		TrickLandedAmmount(charName, ammount);
	}
	
	public void InvokeTrickFailedAmmount(string charName, int ammount){
		TrickFailedAmmount(charName, ammount);
	}
	
	public void InvokePlayerRaceEnds(string charName){
		// Searches the scene for a TagMaster on each call, and the position is read at that
		// moment. If none exists, FindObjectOfType returns null and reading PlayerPosition throws
		// before any handler runs.
		TagMaster master = (TagMaster) FindObjectOfType(typeof(TagMaster));
		
		PlayerRaceEnds(charName, master.PlayerPosition);
	}
	
	public void InvokeRacerOnLoop(Collider whoHit, int path){
		RacerOnLoop(whoHit, path);
	}
	
	public void InvokeRacerOnSplit(Collider whoHit, int path){
		RacerOnSplit(whoHit, path);
	}
	
	public void InvokeRacerOnQuickSplit(Collider whoHit, int path){
		RacerOnQuickSplit(whoHit, path);
	}
	
	/// <summary>
	/// The float is forwarded unchanged as the second argument.
	/// </summary>
	public event DualValues<Collider, float> SlowDown = delegate{};
	
	public void InvokeSlowDown(Collider who, float time){
		SlowDown(who, time);
	}
    
	/// <summary>
	/// triple value game announcements pertaining to one character
	/// </summary>
	public delegate void TripleValues<in TA,in TB,in TC>(TA objectA, TB objectB, TC objectC);
	
	/// <summary>
	/// triple value game announcements
	/// </summary>
	public event TripleValues<int, Collider, Vector2> ButtonPressed = delegate {};
	/// <summary>
	/// These three button events share one signature: a finger index, the Collider that was hit,
	/// and a screen position, passed straight through by the methods below.
	/// </summary>
	public event TripleValues<int, Collider, Vector2> ButtonReleased = delegate {};	
	public event TripleValues<int, Collider, Vector2> ButtonHeld = delegate{};
	
	public void InvokeButtonPressed(int finger, Collider whoHit, Vector2 atScreen){
		ButtonPressed(finger, whoHit, atScreen);
	}
	
	public void InvokeButtonReleased(int finger, Collider whoHit, Vector2 atScreen){
		ButtonReleased(finger, whoHit, atScreen);
	}
	
	public void InvokeButtonHeld(int finger, Collider whoHit, Vector2 atScreen){		
		ButtonHeld(finger, whoHit, atScreen);
	}
	
	/// <summary>
	/// The matching exit event, ExitingCameraAvoidZone, takes no arguments, so exit handlers cannot
	/// tell which zone was left.
	/// </summary>
	public event TripleValues<bool, float, Vector3> EnteringCameraAvoidZone = delegate {};
	
	public void InvokeEnteringCameraAvoidZone(bool isStatic, float toLerp, Vector3 toValue){
		EnteringCameraAvoidZone(isStatic, toLerp, toValue);
	}

	public event TripleValues<string, float, float> SuperOnline = delegate {};
	public event TripleValues<string, float, float> CharacterBuffedOrDebuffed = delegate {};
	
	/// <summary>
	/// Both float lengths are forwarded unchanged.
	/// </summary>
	public void InvokeSuperOnline(string charName, float attackAnimationLength, float superPreperationLength){
		SuperOnline(charName, attackAnimationLength, superPreperationLength);
	}
	
	public void InvokeCharacterBuffedOrDebuffed(string charName, float ammount, float overTime){
		CharacterBuffedOrDebuffed(charName, ammount, overTime);
	}
	
	public event TripleValues<Collider, GameObject, float> RobotEntersWallZone = delegate {};
	
	/// <summary>
	/// Passes the hit Collider, the wall object and a float target straight through to
	/// RobotEntersWallZone handlers.
	/// </summary>
	public void InvokeRobotEntersWallZone(Collider whoHit, GameObject wall, float target){
		RobotEntersWallZone(whoHit, wall, target);
	}
	
	/// <summary>
	/// Both stat events share the StatAnnouncement order: orbs, coins, marks, score, time,
	/// position, hasKing, bombs.
	/// </summary>
	public event StatAnnouncement AnnounceStartLevelStats = delegate {};
	public event StatAnnouncement AnnounceEndLevelStats = delegate {};
	
	/// <summary>
	/// Takes six values and fills position and hasKing with 0. For example, a call with (3, 10, 2,
	/// 500, 60, 1) reaches handlers as (3, 10, 2, 500, 60, 0, 0, 1), with bombs moved to the eighth
	/// slot.
	/// </summary>
	public void InvokeAnnounceStartLevelStats(int orbs, int coins, int marks, int score, int time, int bombs){
		AnnounceStartLevelStats(orbs, coins, marks, score, time, 0, 0, bombs);
	}
	
	/// <summary>
	/// The method is named for end-game stats but raises AnnounceEndLevelStats, passing all eight
	/// values through in the same order.
	/// </summary>
	public void InvokeAnnounceEndGameStats(int orbs, int coins, int marks, int score, int time, int position, int hasKing, int bombs){
		AnnounceEndLevelStats(orbs, coins, marks, score, time, position, hasKing, bombs);
	}
}
