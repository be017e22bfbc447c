/*
 * Moves the in-game cameras from touch input and, between touches, keeps them trailing a target
 * unit. Each Update returns early while the game is NotReady or EndGame. A two-finger move zooms
 * the current camera and sets _isZooming, which a restarted 0.4 s coroutine clears. Otherwise a
 * single touch stores start state on Began, pans the current camera by the world-space drag on
 * Moved, and clears the GameManager's _isUserAdjustScreen 0.1 s after Ended.
 * FollowCamerasInGameMode then eases the cameras toward the target's z plus the static S_Offset_*
 * vectors, which Start resets, drags rewrite and following reads. It does this only when the user
 * is not adjusting and no creep is attacking, a flag that CheckIfCreepIsAttacking maintains
 * through delayed coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine.UI;


namespace KingdomDefense{
	public class UpdateCameraPostionWithTouchScript : MonoBehaviour{
		
		/// <summary>
		/// Field-of-view clamp range for a perspective camera during a pinch; PERSPECT_MAX_Y is
		/// also used in Update as the squared-distance limit (100, so 10 world units) for a single
		/// drag step.
		/// </summary>
		public const float PERSPECT_MIN_Y = 5f;
		public const float PERSPECT_MAX_Y = 100f;
		/// <summary>
		/// orthographicSize clamp range for an orthographic camera during a pinch.
		/// </summary>
		public const float ORTHO_MIN_Y = 4f;
		public const float ORTHO_MAX_Y = 18f;
		
		public Text beforeTextgui;
		public Text afterTextgui;
		
		public GameManager _gameManager;
		public GameObject _targetObject;
		
		public Vector3 offset;
		public Vector3 _startTouchPositionScreenView;
		
		#region Variables Zoom Camera
		/// <summary>
		/// Gates creep-attack checks: at 1 or more FollowCamerasInGameMode schedules a check and
		/// sets it to 0. It is -1 while SetIsAnyCreepAttacking is pending. It is set to 3 every
		/// frame the user adjusts the screen, which is at least 1, so the next InGame frame
		/// schedules another check.
		/// </summary>
		private float _checkCreepAttackingCountDown = 1f;
		/// <summary>
		/// Per-frame step size that AdjustMovingTouchScreen adds to an offset axis when the drag
		/// exceeds one unit.
		/// </summary>
		public float SMOOTH_DRAG = 1f;
		
		/// <summary>
		/// Order matters: the code compares by index, with 0 Follow, 1 Rotate, 2 Main and 3 Build.
		/// </summary>
		private string[] _movingCameras = { "FollowCamera", "RotateCamera", "MainCamera", "BuildCamera" };
		
		private float _speedZoomPerspective = 2f;
		private float _speedZoomOrtho = 0.5f;
		private float _minPinchSpeedZoom = 0.5f;
		private float _varianceInDistancesZoom = 2f;
		private Vector2 _prevDistZoom = new Vector2(0,0);
		private Vector2 _curDistZoom = new Vector2(0,0);

		/// <summary>
		/// Multipliers on the pinch distance change in pixels; fingers moving 10 px closer add 10 *
		/// 0.2 = 2 to orthographicSize, which zooms out.
		/// </summary>
		[HideInInspector]
		public float perspectiveZoomSpeed = 2f;
		[HideInInspector]
		public float orthoZoomSpeed = 0.2f;
		#endregion
		
		private Vector3 gameCoordPosition;

		//set static Camera Move;
		[HideInInspector]
		public static float SMOOTHING_CAMERA_MOVE = 2.2f;
		[HideInInspector]
		public static float SMOOTHING_CAMERA_ROTATE = 5f;
		
		////Camera////
		public static Vector3 FOLLOW = new Vector3(0f, 15f, 3f);
		public static Vector3 MAIN = new Vector3(-7.5f, 30f, -7f);
		public static Vector3 ROTATE = new Vector3(0f, 0f, -4f);

		/// <summary>
		/// Camera position captured when the touch began; the pan adds the whole drag since then to
		/// it, so movement is measured from the touch start rather than summed per frame.
		/// </summary>
		private Vector3 _currentPosition_Of_CurrentCamera;
		public Vector3 directionPosTouch;

		public bool directionChosenForTouch;
		
		/// <summary>
		/// Per-camera offsets, static so every instance shares them; they are added to a point
		/// holding only the target's z to get each camera's goal position.
		/// </summary>
		public static Vector3 S_Offset_Follow_Camera;
		public static Vector3 S_Offset_Main_Camera;
		public static Vector3 S_Offset_Rotate_Camera;
		
		/// <summary>
		/// Copies of the clamped static offsets, written after each drag adjustment.
		/// </summary>
		public Vector3 _userOffset_MainCamera;
		public Vector3 _userOffset_RotateCamera;
		public Vector3 _userOffset_FollowCamera;
		public Vector3 _userOffset_BuildCamera;
		
		public bool _allowUserOverrideMainCameraOffset;
		public bool _allowUserOverrideRotateCameraOffset;
		public bool _allowUserOverrideFollowCamerOffset;

		private Vector3 _startTouchPositionWorldView;
		private Vector3 _currentMoveTouchPositionWorldView;

		private bool isDrag;
		
		/// <summary>
		/// Must run before Update, which relies on _gameManager; when none is assigned, it is taken
		/// from the same GameObject. Cameras with tags other than the three checked here are not
		/// stored.
		/// </summary>
		void Start(){
			S_Offset_Follow_Camera = FOLLOW;
			S_Offset_Main_Camera = MAIN;
			S_Offset_Rotate_Camera = ROTATE;
			
			if(!_gameManager)
				_gameManager = gameObject.GetComponent<GameManager>();

			foreach(var camera in _gameManager.InGameCameras){
				if (camera.tag == "FollowCamera") {
					_followCamera = camera; 
				}
				else if (camera.tag == "MainCamera") {
					_mainCamera = camera;
				}
				else if (camera.tag == "RotateCamera") {
					_rotateCamera = camera;
				}
			}
		}

		
		private Camera _followCamera;
		private Camera _mainCamera;
		private Camera _rotateCamera;
		
		/// <summary>
		/// Offsets captured at touch Began; AdjustMovingTouchScreen2 adds the current drag to
		/// these, not to the live offsets.
		/// </summary>
		private Vector3 _currentMainCameraOffset_BeganTouch;
		private Vector3 _currentRotateCameraOffset_BeganTouch;
		private Vector3 _currentFollowCamera_BeganTouch;
		
		/// <summary>
		/// Handle to the pending zoom-end coroutine so each pinch frame can stop and restart it.
		/// </summary>
		private IEnumerator _checkZoomRoutine;
		
		/// <summary>
		/// Written on Moved and Ended and read only by the log output for rejected drags.
		/// </summary>
		private Vector3 _previousDistanceMoveCamera;
		
		
		/// <summary>
		/// Applies a world-space drag in two stages. First, any of the four listed cameras is
		/// placed at its touch-start position plus the drag, clamped in x and z with its height
		/// kept. Then the Follow, Rotate or Main offset is rebuilt from its Began snapshot plus the
		/// drag. For Follow and Main the snapshot was the camera position minus the target's z, so
		/// once following resumes the goal lands near where the drag left the camera. Example:
		/// start (0,30,-7) plus drag (3,0,-2) gives (3,30,-9) before clamping.
		/// </summary>
		private void AdjustMovingTouchScreen2(Vector3 directionOffsetDistance, Vector2 screendiff){

			if(_movingCameras.Any(x => x == GameManager.S_CurrentCamera.tag))
			{
				Vector3 moveMent = _currentPosition_Of_CurrentCamera + (directionOffsetDistance);

				// Main and Build cameras use the wider main-camera x bounds; all cameras share the
				// same z bounds.
				if (GameManager.S_CurrentCamera.tag == _movingCameras [2] || GameManager.S_CurrentCamera.tag == _movingCameras [3]) {
					moveMent.x = Mathf.Clamp (moveMent.x, Constants.MIN_MAIN_CAMERA_POSITION.x, Constants.MAX_MAIN_CAMERA_POSITION.x);
				} else {
					moveMent.x = Mathf.Clamp (moveMent.x, Constants.MIN_CAMERA_POSITION.x, Constants.MAX_CAMERA_POSITION.x);
				}
				moveMent.z = Mathf.Clamp (moveMent.z, Constants.MIN_CAMERA_POSITION.z, Constants.MAX_CAMERA_POSITION.z);

				// Drags only move the camera in the horizontal plane.
				moveMent.y = GameManager.S_CurrentCamera.transform.position.y;
				GameManager.S_CurrentCamera.transform.position = moveMent;
			}

			
			if (GameManager.S_CurrentCamera.tag == _movingCameras[0]) {
				
				Vector3 moveMent = _currentFollowCamera_BeganTouch + (directionOffsetDistance);
				
				S_Offset_Follow_Camera.x = moveMent.x;
				S_Offset_Follow_Camera.z = moveMent.z;
				
				S_Offset_Follow_Camera.x = Mathf.Clamp(S_Offset_Follow_Camera.x, Constants.MIN_CAMERA_POSITION.x, Constants.MAX_CAMERA_POSITION.x);
				S_Offset_Follow_Camera.z = Mathf.Clamp(S_Offset_Follow_Camera.z, Constants.MIN_CAMERA_POSITION.z, Constants.MAX_CAMERA_POSITION.z);
				
				_userOffset_FollowCamera = S_Offset_Follow_Camera;
			}
			else if(GameManager.S_CurrentCamera.tag == _movingCameras[1]) {

				Vector3 moveMent = _currentRotateCameraOffset_BeganTouch + (directionOffsetDistance);
				
				S_Offset_Rotate_Camera.x = moveMent.x;
				S_Offset_Rotate_Camera.z = moveMent.z;
				
				S_Offset_Rotate_Camera.x = Mathf.Clamp(S_Offset_Rotate_Camera.x, Constants.MIN_CAMERA_POSITION.x, Constants.MAX_CAMERA_POSITION.x);
				S_Offset_Rotate_Camera.z = Mathf.Clamp(S_Offset_Rotate_Camera.z, Constants.MIN_CAMERA_POSITION.z, Constants.MAX_CAMERA_POSITION.z);
				
				_userOffset_RotateCamera = S_Offset_Rotate_Camera;
			}
			else if (GameManager.S_CurrentCamera.tag == _movingCameras[2]) {

				Vector3 moveMent = _currentMainCameraOffset_BeganTouch + (directionOffsetDistance);

				S_Offset_Main_Camera.x = moveMent.x;
				S_Offset_Main_Camera.z = moveMent.z;
				
				
				S_Offset_Main_Camera.x = Mathf.Clamp(S_Offset_Main_Camera.x, Constants.MIN_MAIN_CAMERA_POSITION.x, Constants.MAX_MAIN_CAMERA_POSITION.x);
				S_Offset_Main_Camera.z = Mathf.Clamp(S_Offset_Main_Camera.z, Constants.MIN_CAMERA_POSITION.z, Constants.MAX_CAMERA_POSITION.z);
				
				_userOffset_MainCamera = S_Offset_Main_Camera;
			}

		}
		
		
		float _touchDeltaZoom;
		float _speedTouch0Zoom;
		float _speedTouch1Zoom;
		/// <summary>
		/// While true, single-finger panning is skipped in Update.
		/// </summary>
		public bool _isZooming = false;

		/// <summary>
		/// Step-based panning: each screen axis whose difference is at least 1 in either sign
		/// nudges an offset axis by SMOOTH_DRAG, then the offset is clamped. The startDragDistance
		/// and currentDragDistance arguments are not read.
		/// </summary>
		private void AdjustMovingTouchScreen(Vector3 startDragDistance, Vector3 currentDragDistance, Vector2 screendiff){
			
			float distance = 1f;
			float negativeDistance = distance * -1f;
			
			if (GameManager.S_CurrentCamera.tag == _movingCameras[0]) {
				if(screendiff.x >= distance){
					S_Offset_Follow_Camera.x += 1f * SMOOTH_DRAG;
				} 
				if(screendiff.x <= negativeDistance){
					S_Offset_Follow_Camera.x += -1f * SMOOTH_DRAG;
				}
				if(screendiff.y >= distance) {
					S_Offset_Follow_Camera.z += 1f * SMOOTH_DRAG;
				}
				if(screendiff.y <= negativeDistance) {
					S_Offset_Follow_Camera.z += -1f * SMOOTH_DRAG;
				}
				
				S_Offset_Follow_Camera.x = Mathf.Clamp(S_Offset_Follow_Camera.x, Constants.MIN_CAMERA_POSITION.x, Constants.MAX_CAMERA_POSITION.x);
				S_Offset_Follow_Camera.z = Mathf.Clamp(S_Offset_Follow_Camera.z, Constants.MIN_CAMERA_POSITION.z, Constants.MAX_CAMERA_POSITION.z);
				
				_userOffset_FollowCamera = S_Offset_Follow_Camera;
			}
			else if(GameManager.S_CurrentCamera.tag == _movingCameras[1]) {
				
				// The rotate camera's world axes depend on its y angle (0 to 360). Screen x and y
				// are mapped to world x or z per sector so the drag follows the view, e.g. at 90
				// degrees a screendiff.x of 5 adds SMOOTH_DRAG to z.
				float angle = GameManager.S_CurrentCamera.transform.localRotation.eulerAngles.y;
				
				// Sectors: up to 60 or from 300, then 60 to 120, 120 to 240 and 240 to 300
				// degrees.
				if (angle <= 60 || angle >= 300) {
					if(screendiff.y >= distance) {
						S_Offset_Rotate_Camera.z += -1f * SMOOTH_DRAG;
					}
					else if(screendiff.y <= negativeDistance) {
						S_Offset_Rotate_Camera.z += 1f * SMOOTH_DRAG;
					}
					if(screendiff.x >= distance){
						S_Offset_Rotate_Camera.x += -1f * SMOOTH_DRAG;
					} 
					else if(screendiff.x <= negativeDistance){
						S_Offset_Rotate_Camera.x += 1f * SMOOTH_DRAG;
					}
				}
				else if (angle > 60 && angle <= 120) {
					if(screendiff.x >= distance){
						S_Offset_Rotate_Camera.z += 1f * SMOOTH_DRAG;
					}
					if(screendiff.x <= negativeDistance){
						S_Offset_Rotate_Camera.z += -1f * SMOOTH_DRAG;
					}
					if(screendiff.y >= distance) {
						S_Offset_Rotate_Camera.x += -1f * SMOOTH_DRAG;
					}
					if(screendiff.y <= negativeDistance) {
						S_Offset_Rotate_Camera.x += 1f * SMOOTH_DRAG;
					}
				} 
				else if (angle > 120 && angle <= 240) {
					if(screendiff.x >= distance){
						S_Offset_Rotate_Camera.x += 1f * SMOOTH_DRAG;
					}
					if(screendiff.x <= negativeDistance){
						S_Offset_Rotate_Camera.x += -1f * SMOOTH_DRAG;
					}
					
					if(screendiff.y >= distance) {
						S_Offset_Rotate_Camera.z += 1f * SMOOTH_DRAG;
					}
					if(screendiff.y <= negativeDistance) {
						S_Offset_Rotate_Camera.z += -1f * SMOOTH_DRAG;
					}
				} 
				else if (angle > 240 && angle <= 300) {
					if(screendiff.x >= distance) {
						S_Offset_Rotate_Camera.z += -1f * SMOOTH_DRAG;
					}
					if(screendiff.x <= negativeDistance) {
						S_Offset_Rotate_Camera.z += 1f * SMOOTH_DRAG;
					}
					
					if(screendiff.y >= distance) {
						S_Offset_Rotate_Camera.x += 1f * SMOOTH_DRAG;
					}
					if(screendiff.y <= negativeDistance) {
						S_Offset_Rotate_Camera.x += -1f * SMOOTH_DRAG;
					}
				}
				
				S_Offset_Rotate_Camera.x = Mathf.Clamp(S_Offset_Rotate_Camera.x, Constants.MIN_CAMERA_POSITION.x, Constants.MAX_CAMERA_POSITION.x);
				S_Offset_Rotate_Camera.z = Mathf.Clamp(S_Offset_Rotate_Camera.z, Constants.MIN_CAMERA_POSITION.z, Constants.MAX_CAMERA_POSITION.z);
				
				_userOffset_RotateCamera = S_Offset_Rotate_Camera;
			}
			else if (GameManager.S_CurrentCamera.tag == _movingCameras[2]) {
				// For the main camera, screen x drives world z and screen y drives negative world
				// x.
				if(screendiff.x >= distance){
					S_Offset_Main_Camera.z += 1f * SMOOTH_DRAG;
				}
				if(screendiff.x <= negativeDistance){
					S_Offset_Main_Camera.z += -1f * SMOOTH_DRAG;
				}
				if(screendiff.y >= distance) {
					S_Offset_Main_Camera.x += -1f * SMOOTH_DRAG;
				}
				if(screendiff.y <= negativeDistance) {
					S_Offset_Main_Camera.x += 1f * SMOOTH_DRAG;
				}
				
				
				S_Offset_Main_Camera.x = Mathf.Clamp(S_Offset_Main_Camera.x, Constants.MIN_CAMERA_POSITION.x, Constants.MAX_CAMERA_POSITION.x);
				S_Offset_Main_Camera.z = Mathf.Clamp(S_Offset_Main_Camera.z, Constants.MIN_CAMERA_POSITION.z, Constants.MAX_CAMERA_POSITION.z);
				
				_userOffset_MainCamera = S_Offset_Main_Camera;
			}
			else if (GameManager.S_CurrentCamera.tag == _movingCameras[3]) {
				
				Vector3 position = GameManager.S_CurrentCamera.transform.position;
				position.x = Mathf.Clamp(position.x, Constants.MIN_CAMERA_POSITION.x, Constants.MAX_CAMERA_POSITION.x);
				position.z = Mathf.Clamp(position.z, Constants.MIN_CAMERA_POSITION.z, Constants.MAX_CAMERA_POSITION.z);
				GameManager.S_CurrentCamera.transform.position = position;
			}
		}

		void LateUpdate(){
			
		}
		
		void FixedUpdate(){
			
		}
		
		void Update(){
			
			// This return also skips FollowCamerasInGameMode, so cameras freeze and _targetObject
			// is kept in these modes.
			if(_gameManager._gameStatusMode == GameStatusMode.NotReady || _gameManager._gameStatusMode == GameStatusMode.EndGame)
				return;


			// Both fingers must be in Moved in the same frame; a pinch with one finger held still
			// does not zoom.
			if (Input.touchCount == 2 && Input.GetTouch(0).phase == TouchPhase.Moved && Input.GetTouch(1).phase == TouchPhase.Moved) {
				if (_gameManager._gameStatusMode == GameStatusMode.Build || _gameManager._gameStatusMode == GameStatusMode.InGame) {
					
					Action an = () => {
						_isZooming = false;
						_checkZoomRoutine = null;
						ResetIsUserAdjustScreen();
					};
					
					// Restarting the 0.4 s timer each pinch frame keeps _isZooming true until 0.4
					// s after the last pinch movement. When it fires it also clears the
					// user-adjust flag.
					if (_checkZoomRoutine != null)
					{
						StopCoroutine(_checkZoomRoutine);
						_checkZoomRoutine = null;
					}
					
					_checkZoomRoutine = GenericMethodVoidCallDelay(0.4f, an);
					StartCoroutine(_checkZoomRoutine);
					
					_isZooming = true;
					
					Touch touchZero = Input.GetTouch(0);
					Touch touchOne = Input.GetTouch(1);
					
					
					// Previous positions are rebuilt from this frame's deltas. Example: distance
					// 200 px before and 180 px now gives deltaDistance 20, so field of view rises
					// by 40, clamped to 5..100.
					Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
					Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
					
					float prevTouchDistance = (touchZeroPrevPos - touchOnePrevPos).magnitude;
					float currentTouchDistance = (touchZero.position - touchOne.position).magnitude;
					
					float deltaDistance = prevTouchDistance - currentTouchDistance;
					
					
					if(GameManager.S_CurrentCamera.orthographic)
					{
						GameManager.S_CurrentCamera.orthographicSize += deltaDistance * orthoZoomSpeed;
						GameManager.S_CurrentCamera.orthographicSize = Mathf.Clamp(GameManager.S_CurrentCamera.orthographicSize, ORTHO_MIN_Y, ORTHO_MAX_Y);
					}
					else
					{
						GameManager.S_CurrentCamera.fieldOfView += deltaDistance * perspectiveZoomSpeed;
						GameManager.S_CurrentCamera.fieldOfView = Mathf.Clamp(GameManager.S_CurrentCamera.fieldOfView, PERSPECT_MIN_Y, PERSPECT_MAX_Y);
					}
				}
			}
			
			
			
			// Blocking panning while zooming means lifting one finger of a pinch does not pan
			// until the zoom timer expires.
			if (!_isZooming) {
				if (Input.touchCount == 1)
				{			
					if (_gameManager._gameStatusMode == GameStatusMode.Build || _gameManager._gameStatusMode == GameStatusMode.InGame) {
						Touch touchBegan = Input.GetTouch(0);
						switch(touchBegan.phase)
						{
						case TouchPhase.Began:
							
							// The follow offset is recomputed as camera position minus a vector
							// holding only the target's z, matching how FollowCamerasInGameMode
							// builds the goal, so following resumes from the current view.
							if (GameManager.S_CurrentCamera.tag == _movingCameras[0]) {
								if (!GameBaseUnitScript.IsDead(_targetObject))
								{
									//No changing height
									Vector3 directionTransition = new Vector3(0, 0, _targetObject.transform.position.z);
									
									S_Offset_Follow_Camera = GameManager.S_CurrentCamera.transform.position - directionTransition;
								}
								_currentFollowCamera_BeganTouch = S_Offset_Follow_Camera;
								_currentPosition_Of_CurrentCamera = GameManager.S_CurrentCamera.transform.position;
							}
							else if (GameManager.S_CurrentCamera.tag == _movingCameras[2]) {
								// Same rebuild for the main camera's offset.
								if (!GameBaseUnitScript.IsDead(_targetObject))
								{
									Vector3 directionTransition = new Vector3(0, 0, _targetObject.transform.position.z);
									
									S_Offset_Main_Camera = GameManager.S_CurrentCamera.transform.position - directionTransition;
								}
								_currentMainCameraOffset_BeganTouch = S_Offset_Main_Camera;
							}
							else if (GameManager.S_CurrentCamera.tag == _movingCameras[1]) {
								// The rotate camera keeps its existing offset as the drag base.
								_currentRotateCameraOffset_BeganTouch = S_Offset_Rotate_Camera;
							}


							_currentPosition_Of_CurrentCamera = GameManager.S_CurrentCamera.transform.position;
							_startTouchPositionScreenView = touchBegan.position;
							
							directionChosenForTouch = false;
							
							break;
							
						case TouchPhase.Moved:					
							
							// Setting this flag stops automatic following in
							// FollowCamerasInGameMode for the rest of the drag.
							_gameManager._isUserAdjustScreen = true;
			
							Vector3 vec3Screen = Input.mousePosition;

							// ScreenToWorldPoint treats z as the distance in front of the camera,
							// so both points are projected at the camera's height before being
							// subtracted.
							vec3Screen.z = _startTouchPositionScreenView.z = GameManager.S_CurrentCamera.transform.position.y;
							
							directionPosTouch = (GameManager.S_CurrentCamera.ScreenToWorldPoint(vec3Screen) - GameManager.S_CurrentCamera.ScreenToWorldPoint(_startTouchPositionScreenView));
							directionPosTouch = directionPosTouch * ( -1f ); /* Camera's reverse direction */
							
							directionChosenForTouch = true;
							Vector3 position1 = _currentPosition_Of_CurrentCamera + directionPosTouch;
							position1.y = GameManager.S_CurrentCamera.transform.position.y;

							// Heights are equal here, so only horizontal movement counts. A step
							// is applied only if it moves the camera less than 10 units from where
							// it is now; e.g. a 12-unit jump (144) is logged and ignored.
							if((position1 - GameManager.S_CurrentCamera.transform.position).sqrMagnitude < PERSPECT_MAX_Y)
							{
								AdjustMovingTouchScreen2(directionPosTouch, Vector2.zero);
							}
							else
							{
								print(string.Format("{0}, {1}", _previousDistanceMoveCamera , directionPosTouch.sqrMagnitude));
								print(string.Format("{0}, {1}, {2}, {3}", directionPosTouch, directionPosTouch.magnitude, _currentPosition_Of_CurrentCamera, (GameManager.S_CurrentCamera.transform.position - position1).magnitude));
							} 
							
							_previousDistanceMoveCamera = directionPosTouch;
							
							break;
							
						case TouchPhase.Ended:

							// The adjust flag is cleared after 0.1 s, so following resumes shortly
							// after release.
							_previousDistanceMoveCamera = GameManager.S_CurrentCamera.transform.position;
							directionChosenForTouch = false;
							StartCoroutine(GenericMethodVoidCallDelay(0.1f, ResetIsUserAdjustScreen));
							break;
						default:
							break;
						}
					}
				}
			}
			
			// Runs every frame, touches or not; the flags set above decide whether it moves the
			// cameras.
			FollowCamerasInGameMode();
		}
		
		/// <summary>
		/// Invoked by the delayed coroutines after a touch ends or a pinch stops.
		/// </summary>
		public void ResetIsUserAdjustScreen(){
			_gameManager._isUserAdjustScreen = false;
		}
		
		/// <summary>
		/// Only acts in InGame mode; outside it, the target is dropped so a fresh one is chosen
		/// next time.
		/// </summary>
		private void FollowCamerasInGameMode(){
			if (_gameManager._gameStatusMode == GameStatusMode.InGame) {
				
				if(GameBaseUnitScript.IsDead(_targetObject))
				{
					// The new target's _moveSpeed becomes the rotate camera's follow rate, so
					// faster units are tracked faster.
					_targetObject = _gameManager.GetFurthestCreepFromKing();
					
					if(!GameBaseUnitScript.IsDead(_targetObject))
					{
						GameBaseUnitScript script = _targetObject.GetComponent<GameBaseUnitScript>();
						
						UpdateCameraPostionWithTouchScript.SMOOTHING_CAMERA_MOVE = script._moveSpeed;
					}
				}

				// Each check runs 3 s after it is scheduled and, when it runs, sets the countdown
				// back to at least 1, or to -1 while an attack flag is pending.
				if (_checkCreepAttackingCountDown >= 1f) {
					_checkCreepAttackingCountDown = 0;
					StartCoroutine(GenericMethodVoidCallDelay( 3f, CheckIfCreepIsAttacking));
				}
				
				if (_gameManager._isUserAdjustScreen == true) {
					_checkCreepAttackingCountDown = 3f;
				}

				//Make sure not user input to 
				if (_targetObject && !_gameManager._isUserAdjustScreen && !_gameManager._isAnyCreepAttaking) {
					foreach(var camera in _gameManager.InGameCameras)
					{
						
						Vector3 position = _targetObject.transform.position;
						
						// Only the target's z is tracked; x and y come from the offset. Example:
						// target (5,0,20) with FOLLOW (0,15,3) gives goal (0,15,23).
						position.y = 0;
						position.x = 0;
						
						if(camera.tag == "FollowCamera") {							
							position = position + (S_Offset_Follow_Camera);
							// Lerp by Time.deltaTime closes about 1/60 of the remaining gap per
							// frame at 60 fps, an eased approach rather than a snap.
							camera.transform.position = Vector3.Lerp(camera.transform.position, position, Time.deltaTime);
						}						
						else if(camera.tag == "MainCamera"){
							position = position + (S_Offset_Main_Camera);
							camera.transform.position = Vector3.Lerp(camera.transform.position, position, Time.deltaTime);
						}
						else if(camera.tag == "RotateCamera"){
							position = position + (S_Offset_Rotate_Camera);
							// The rotate camera's parent moves toward the goal while the camera
							// itself orbits that point around the world up axis.
							camera.transform.parent.transform.position = Vector3.Lerp(camera.transform.parent.transform.position, position, SMOOTHING_CAMERA_MOVE * Time.deltaTime);
							camera.transform.RotateAround(position, Vector3.up, SMOOTHING_CAMERA_MOVE * Time.deltaTime);
						}
					}
				}
				else if(_targetObject && GameManager.S_CurrentCamera.tag == "RotateCamera") {
					Vector3 position = _targetObject.transform.position;
					
					position.y = 0;
					position.x = 0;

					position = position + (S_Offset_Rotate_Camera);
					GameManager.S_CurrentCamera.transform.parent.transform.position = Vector3.Lerp(GameManager.S_CurrentCamera.transform.parent.transform.position, position, (SMOOTHING_CAMERA_ROTATE / 2f) * Time.smoothDeltaTime);
					GameManager.S_CurrentCamera.transform.RotateAround(position, Vector3.up, SMOOTHING_CAMERA_ROTATE * Time.deltaTime);
				}
			}
			else{
				if(_targetObject)
					_targetObject = null;
			}
		}	
		
		/// <summary>
		/// Waits delay seconds, then invokes the action; stopping the coroutine first cancels the
		/// call.
		/// </summary>
		public IEnumerator GenericMethodVoidCallDelay(float delay, Action methodVoidName){
			yield return new WaitForSeconds(delay);
			methodVoidName();
		}
		
		/// <summary>
		/// Same, passing arg1 to the action.
		/// </summary>
		public IEnumerator GenericMethodVoidCallDelay(float delay, Action<int> methodVoidName, int arg1){
			yield return new WaitForSeconds(delay);
			methodVoidName(arg1);
		}
		
		/// <summary>
		/// Turning the attack flag on is delayed: if it is off and a live creep is attacking, the
		/// countdown goes to -1 and SetIsAnyCreepAttacking sets it 2 s later. Otherwise the flag is
		/// set to the current state at once, and the countdown ends just above 1 so the next InGame
		/// frame schedules another check.
		/// </summary>
		private void CheckIfCreepIsAttacking(){
			
			// Despite its name, this holds the current attack flag.
			bool isAnyoneNotAttaking = _gameManager._isAnyCreepAttaking;
			bool doesCreepStartAttacking = _gameManager._CreepLevelUnits.Any(x => !GameBaseUnitScript.IsDead(x) && x.GetComponent<GameBaseUnitScript>()._isAttacking);


			_checkCreepAttackingCountDown = 1f;

			if (!isAnyoneNotAttaking && doesCreepStartAttacking) {
				_checkCreepAttackingCountDown = -1f;
				StartCoroutine(GenericMethodVoidCallDelay( 2f, SetIsAnyCreepAttacking));
			}
			else{
				_checkCreepAttackingCountDown += Time.deltaTime;

				
				if(_gameManager._isAnyCreepAttaking != doesCreepStartAttacking){
					_gameManager._isAnyCreepAttaking = doesCreepStartAttacking;
				}
			}
		}

		
		/// <summary>
		/// Sets the flag and sets the countdown to 1 so checks are scheduled again.
		/// </summary>
		private void SetIsAnyCreepAttacking(){
			_checkCreepAttackingCountDown = 1f;
			_gameManager._isAnyCreepAttaking = true;
		}
		
	}
}
