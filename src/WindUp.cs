using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WindUp : MonoBehaviour {

	private const float			MAX_WINDUP_FORCE		= -1000.0f;
	
	public	float				nearCamDistance			= 0.6f;
	public	float				nearCamHeight			= 10.0f;
	public	float				farCamDistance			= 6.0f;
	public	float				farCamHeight			= 4.0f;
	public	float				racecamTargetHeight		= 4.0f;
	public	float				racecamTargetDistance	= 8.0f;
	
	public	AnimationCurve		cameraHeightCurve;
	public	AnimationCurve		cameraWidthCurve;
	
	public	GameObject			soapBubbles;
	
	public	LayerMask			groundCastLayer;
	
	public	Material			lineMat;
	
	public	Texture2D 			pullbackLine;
	
	public	LayerMask			lineLayerMask;
	
	// Winduptime progress.
	private LineRenderer		lr;
	
	// Follow the cars.
	private FollowCam			carCam;
	
	private bool				carNeedsPullzoneCheck	= true;
	
	
		public 			Car						car;
	

	

	
	// Windup sounds.
	public	AudioClip			windup1;
	public	AudioClip			windup2;
	public	AudioClip			windup3;
	public	AudioClip			windup4;
	
	// Platform specific delegate.
	delegate void Platform_Specific_Update();
	private	Platform_Specific_Update _Update;	

	
	// Floor / ground checks.
	public	LayerMask			groundLayer				= new LayerMask();
	private float				distance_To_Ground;
	
	// Distance between the start point and the car pivot.
	

	
	private float				distance;
	private float				maxDistance				= 15f;
	private float				minDistance				= 1.25f;
	private float				y;
	
	
		// The start point transform in front of the car.
		private Transform 			startPoint;		
		
		private	float				lerper					= 0;
	
		private	Transform			parentTransform;	
	
	
	// Renders the pullback sign - used this opposed to gui because no Depth.
	private	bool				pullbackSign			= true;
	
	// The car that was chosen from the cars menu.
	private		int				selectedCar;
	
	
	private static WindUp m_Instance;
	private ForbiddenArea inForbiddenArea;
	private List<ForbiddenArea> areaList;
	
	private Texture2D transitionTex;
	
	public static WindUp Instance {
		get {
			if (m_Instance == null) {
				m_Instance = FindObjectOfType(typeof(WindUp)) as WindUp;
			}
			
			return m_Instance;
		}
	}
	
	public bool respawnCollision;
	
	public void Add_Forbidden_Area(ForbiddenArea area) {
		if (!GameGlobals.Instance.isRacing)
			return;
			
		if (areaList == null)
			areaList = new List<ForbiddenArea>();
		
		areaList.Add(area);
	}
	

	public void Retry()
	{					
	GameGlobals.Instance.isRacing = false;
		if(carNeedsPullzoneCheck)
			{
			
				Create_Dummy_Transform();
				StartCoroutine(DoPullZoneCheck());
				
			}else{

				Init();

			}

	}
	
	// Plays all windup sounds simultaneously but without volume.
	IEnumerator Play_All_Sounds()
	{
		float initialVolume = audio.volume;
		
		audio.volume = 0.0f;
		audio.clip = windup1;
		audio.Play();
		
		yield return null;
		
		audio.clip = windup2;
		audio.Play();
		
		yield return null;
		
		audio.clip = windup3;
		audio.Play();
		
		yield return null;
		
		audio.clip = windup4;
		audio.Play();
		
		yield return null;
		
		audio.Stop();
		
		audio.volume = initialVolume;
	}
	
	// Create a transform that's used for the location of the car during the winding up process.
	public 	GameObject 				windupDummy;
		private	Transform				dummyTransform;
		
		private	CharacterController		character;
	void Create_Dummy_Transform()
	{
		// Create the dummy transform and move it to the cars transform.
		dummyTransform = (Instantiate(windupDummy) as GameObject).transform;
		
		dummyTransform.gameObject.layer = LayerMask.NameToLayer("Car");
		dummyTransform.position = car.transform.position;
		// Create the start point.
		if (startPoint == null) startPoint = new GameObject("StartPoint").transform;
		startPoint.position = dummyTransform.position + dummyTransform.forward;
	}
	
	void Clean_Up()
	{
		if (dummyTransform != null)		Destroy(dummyTransform.gameObject);				
			
		if (dummyTransform2 != null) Destroy(dummyTransform2.gameObject);			
			
		if (startPoint != null) Destroy(startPoint.gameObject);
		
		
	}
		
	// Called on game start.
	void Start () 
	{
	
	if(Globals.fxOn == 1){	audio.volume = 1;}
																else{
																	audio.volume = 0;
																	
																}
		// Get the parent part of the car transform.	
		parentTransform = transform.parent;
				
		y = 0;
		
		
	
		
		// Create a transform used for all the front car functions.
		Setup_Dummy_Transform2();
	}
	
	public void Calculate_GUI(){
		ySize = Screen.height/2f;
		if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android){
			xSize = pullbackMouse1.width * (ySize/pullbackMouse1.height);}else{
			xSize = pullbackHand.width * (ySize/pullbackHand.height);
			}
	}
	
	// Reference to the dummy transform so we don't have to go pushing tons of variables around.
		internal	Transform				dummyTransform2;

	public LayerMask collisionLayers;
	private bool movedOverEdge;
	private bool showSteering;
	
	// Setup dummy transform for collisions etc. This transform is updated but nothing updates the actual car.
	void Setup_Dummy_Transform2() {
		
		if (dummyTransform2 == null) {
			dummyTransform2 = new GameObject("DummyTransform2").transform;
			dummyTransform2.position = car.transform.position;
			dummyTransform2.rotation = car.transform.rotation;
			dummyFL = new GameObject("FL").transform;
			dummyFR = new GameObject("FR").transform;
			dummyBL = new GameObject("BL").transform;
			dummyBR = new GameObject("BR").transform;
			dummyFL.parent = dummyTransform2;
			dummyFR.parent = dummyTransform2;
			dummyBL.parent = dummyTransform2;
			dummyBR.parent = dummyTransform2;
			dummyFL.localPosition = car.wheelFL.localPosition; 
			dummyFR.localPosition = car.wheelFR.localPosition; 
			dummyBL.localPosition = car.wheelBL.localPosition; 
			dummyBR.localPosition = car.wheelBR.localPosition; 

		}
		
		Retry();
	}
	
	void Init()
	{
		// Were not racing.
		GameGlobals.Instance.isRacing = false;
		
		// Create the dummy transform for the look controls.
		if (dummyTransform == null) Create_Dummy_Transform();
		
		// Select the cars behaviour.
		Do_Car_Selection();
		
		if(selectedCar == 1)dummyTransform.GetComponent<CharacterController>().center = new Vector3(0, 0.7f,0);
		else dummyTransform.GetComponent<CharacterController>().center = new Vector3(0, 0.65f,0);
		
		
		// Create the info transition renderer.	
		if (transitionTex == null)
		{
			transitionTex = new Texture2D(1,1);
			transitionTex.SetPixel(0,0,Color.black);
			transitionTex.filterMode = FilterMode.Point;
			transitionTex.Apply();
		}
		
		// Set the car to kinematic mode.
		car.rigidbody.isKinematic = true;

		// Set the line renderer layermask.
		lineLayerMask.value = -13057;
		
		// We are no at this point not winding up.
		GameGlobals.Instance.isWindingUp = false;
			pullbackSign			= true;
		
		
		// Reset the distance.
		distance = 0.0f;
		
		// Create the line renderer.
		if (lr == null)
		{
			lr = new GameObject("LineRenderer").AddComponent<LineRenderer>();
			lr.SetVertexCount(2);
			lr.SetWidth(0.5f,0.5f);
			lr.material = lineMat;
			lr.material.mainTexture = pullbackLine;
			
		}

		// Get the car cam.
		carCam = FindObjectOfType(typeof(FollowCam)) as FollowCam;

		// Set the camera look target to be the position above the car.
		carCam.lookTarget = startPoint;
		
		// Set the camera height in accordance to the widen camera height and distance.
		carCam.targetHeight = cameraHeightCurve.Evaluate(0);
		carCam.distance = cameraWidthCurve.Evaluate(0);
		
					
		if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
		{
			_Update				= Desktop_Update;
		}else{
			_Update 			= Desktop_Update;
		}
		carCam.smooth = false;
		// Disable the car collisions with the scene.
		foreach (Collider c in parentTransform.GetComponentsInChildren<Collider>())
		{
			if(c != dummyTransform.collider)Physics.IgnoreCollision(dummyTransform.collider, c);
		}		
					StartCoroutine(Show_Help());
		carCam.Init(parentTransform, startPoint);
		
		lastKnownGoodPosition = dummyTransform2.position;
		
	}
	
	//Called when a Component will be destroyed
	void OnDestroy()
	{
		Clean_Up();
	}
	
	// Manages the selection of cars from the cars menu.	
	void Do_Car_Selection() {
		
		if (transform.parent.name == "Car2") {
		
		selectedCar = 2;
		} else if (transform.parent.name == "Car1")
	
	{
		
		selectedCar = 1;
	}else{
	
		selectedCar = Globals.selectedCar;
	}
	
	
	}	
	
	// Place the car to the front dummy transform.
	void Place_Car()
	{
	 	if (doingPullZoneCheck) return;
	 	
		dummyTransform2.position = Vector3.Lerp(dummyTransform2.position, dummyTransform.position + Vector3.up * 0.65f, Time.deltaTime * 20);
		dummyTransform2.rotation = dummyTransform.rotation;
		
		
	
		
		if (GameGlobals.Instance.isWindingUp) {

			if( Physics.Raycast(dummyBL.position - car._transform.forward*0.25f - car._transform.right*0.25f, -Vector3.up, 1.5f, collisionLayers)) leftBackOverEdge = false;	
			else leftBackOverEdge = true;			
			
			if( Physics.Raycast(dummyBR.position - car._transform.forward*0.25f + car._transform.right*0.25f, -Vector3.up, 1.5f, collisionLayers)) rightBackOverEdge = false;					
			else rightBackOverEdge = true;			
			
			if( Physics.Raycast(dummyFL.position + car._transform.forward*0.25f - car._transform.right*0.25f, -Vector3.up, 1.5f, collisionLayers)) leftFrontOverEdge = false;	
			else leftFrontOverEdge = true;			
			
			if( Physics.Raycast(dummyFR.position + car._transform.forward*0.25f + car._transform.right*0.25f, -Vector3.up, 1.5f, collisionLayers)) rightFrontOverEdge = false;		
			else rightFrontOverEdge = true;			
			
			if (leftBackOverEdge || rightBackOverEdge || leftFrontOverEdge || rightFrontOverEdge)
			{
				movedOverEdge = true;
				dummyTransform2.position = lastKnownGoodPosition;
				
			}else{
				movedOverEdge = false;
				lastKnownGoodPosition = dummyTransform2.position;
			}
		}
		

		// Reorient the start point to the height of the car.
		startPoint.position = new Vector3(startPoint.position.x, parentTransform.position.y, startPoint.position.z);
		
		parentTransform.position = dummyTransform2.position;
		parentTransform.rotation = dummyTransform2.rotation;

	}
	
	private float last_known_safe_y_position = 0.0f;
	

	private float timer = 0;
	
	private bool doingPullZoneCheck;
		
	
	private IEnumerator DoPullZoneCheck(){
			
		doingPullZoneCheck = true;
		var dont = parentTransform.GetComponent<DontGoThroughThings>();
		dont.enabled = false;
					carNeedsPullzoneCheck = false;
		
		GameObject bubbles = null;
				if(areaList == null) areaList = new List<ForbiddenArea>();
				
				bool wasInAForbiddenPlace = false;
				
				foreach(ForbiddenArea area in areaList) {
						
					if(area.collider.bounds.Contains(transform.position)){
						wasInAForbiddenPlace = true;
						parentTransform.rigidbody.isKinematic = true;
				
						float shortestDistance = Mathf.Infinity;
						Transform closestSpawnpoint = null;
						
						foreach(Transform t in area.transform.GetComponentsInChildren<Transform>()){
							if(t.name == "SpawnPoint")
							{
								if(Vector3.Distance(t.position, parentTransform.position)<shortestDistance){
								 	shortestDistance = Vector3.Distance(t.position, parentTransform.position);
									closestSpawnpoint = t;
								}
							}
						}
				
				
						if(closestSpawnpoint!=null){
				
				
							while(Vector3.Distance(closestSpawnpoint.position, parentTransform.position) > 0.05f){
								parentTransform.position = (Vector3.Lerp(parentTransform.position, closestSpawnpoint.position, Time.deltaTime*5));
								dummyTransform.position = parentTransform.position;
								dummyTransform2.position = parentTransform.position;
								parentTransform.rotation = (Quaternion.Slerp(parentTransform.rotation, closestSpawnpoint.rotation, Time.deltaTime*5));									
								yield return null;
							}
							parentTransform.rotation = closestSpawnpoint.rotation;
							dummyTransform.forward = parentTransform.forward;
							dummyTransform2.position = parentTransform.position;
							startPoint.position = parentTransform.position + parentTransform.forward;
							Init();
							doingPullZoneCheck = false;
						
						}else{
							Debug.LogError("Closest spawnpoint == null");
						}
					}
				}
		if(!wasInAForbiddenPlace){
			doingPullZoneCheck = false;
			//Not inside any pull zone areas so we're guuuuuddd to go!

				 parentTransform.rigidbody.isKinematic = true;
				dummyTransform.position = car.transform.position;
				dummyTransform2.position = car.transform.position;
				dummyTransform.forward = parentTransform.forward;
		}
		
		GameObject.Find("Blob Shadow Projector").GetComponent<Projector>().enabled = true;
		startPoint.position = parentTransform.position + parentTransform.forward;
		Init();
		GameObject.Find("Blob Shadow Projector").GetComponent<Projector>().enabled = true;
		yield return new WaitForSeconds(3);
		if(bubbles !=null)Destroy(bubbles);
	}

	void Update() {
			
		if (GameGlobals.Instance.isRacing)
		{
			if(PlayerPrefs.GetInt("ShowSteeringHelp", 1) == 1){
				showSteering = true;
				if(timer < 0.75f){
					shownArrowLeft = arrowLeft;
					shownArrowRight = arrowRightOff;
					shownTapLeft = tapLeft;
					shownTapRight = tapRightOff;
					shownTiltLeft = tiltLeft;
					shownTiltRight = tapRightOff;
				}else{
					shownArrowLeft = arrowLeftOff;
					shownArrowRight = arrowRight;
					shownTapLeft = tapLeftOff;
					shownTapRight = tapRight;
					shownTiltLeft = tapLeftOff;
					shownTiltRight = tiltRight;
				}
				
				if(timer >1.5f){
					timer = 0;
				}else{
					timer += Time.deltaTime;
				}			
			}else{
				showSteering = false;
			}
			return;
		}
		
		
		
		
		
			// Call the platform specific input handling.
			_Update();
	
		if (GameGlobals.Instance.isWindingUp) 
		{
			// Draw the dotted line renderer.
			Draw_Dotted_Line();		
			// Manage the UI such as the "Release" and "Pullback" signs.
			Manage_UI();
		}
		
		// Disable the line renderer.
		else lr.enabled = false;
		
		// Adjust the position of the car in accordance to the windup progress.
		Position_Car();
		
		// Adjust the look position / height of the camera.
		Update_Camera();
	}
	
	private bool leftFrontOverEdge;
	private bool rightFrontOverEdge;
	private bool leftBackOverEdge;
	private bool rightBackOverEdge;

	// Dummy anchors for checking the ground distance and position of a car.
	private Transform			dummyFL, dummyFR, dummyBL, dummyBR;
	
	private Vector3	lastKnownGoodPosition;
	private Vector3 lastKnownGoodPosition2;
	
	void		Position_Car() {
		
		if (dummyTransform == null)return;
		
		float offset  = 0.0f;
			
		if(GameGlobals.Instance.isWindingUp){
						
		 if(Input.mousePosition.x<Screen.width/2f*0.98f){		
     	var x = (1.0f - Input.mousePosition.x/(Screen.width/2f*0.98f));     	
     	offset = -50*x;
     	if(offset < -500)offset = -500;
     	
     	offset *= Time.deltaTime;
     	
     }else if(Input.mousePosition.x>Screen.width/2f*1.02f)
     {
     
     	var x = ((Input.mousePosition.x - Screen.width/2f*1.02f)/(Screen.width - Screen.width/2f*1.02f));
     
     	offset = 50*x;
     	if(offset > 500)offset = 500;
     	
     	offset *= Time.deltaTime;
     }
		}
		
		// Clamp to zero if over the edge of the level.
		if(leftBackOverEdge || leftFrontOverEdge) if(offset< 0f) offset = 0f;
		if(rightBackOverEdge || rightFrontOverEdge)if(offset>0f) offset = 0f;

		
			if(!character) character = dummyTransform.GetComponent<CharacterController>();
			
				
		
				// Adjust the windup distance.
				var targetPos = dummyTransform.position - startPoint.position;
				Quaternion rotationHelper = Quaternion.Euler(0, -offset, 0);
				Vector3 rotatedTargetPos = rotationHelper * targetPos;
			if (GameGlobals.Instance.isWindingUp) 
			{
				// Get the windup distance by calculating the cars distance from the start point.
					y = Input.mousePosition.y;
				// Clamp the y-value between certain boundaries so the car doesn't disappear.
				
				if(y>Screen.height*0.5f){
					y = Screen.height*0.5f;
					}				
				if(y < Screen.height*0.1f){
					y = Screen.height*0.1f;
					}
					
					
				// Translate it to a 0-1 value.
				float translated = 1.25f - (y/(((Screen.height *0.4f))));
				
				// Lerp it to the min - maxdistance using the translated value.
				float adjustedDistance = Mathf.Lerp(minDistance, maxDistance, translated);
				
				// Distance.
				distance = Vector3.Distance(dummyTransform.position, startPoint.position);
				
					if(distance < adjustedDistance)
					{
						if( !leftBackOverEdge && !rightBackOverEdge) rotatedTargetPos -= dummyTransform.forward * (adjustedDistance - distance) * Time.deltaTime * 10;
					}
					else if(distance > adjustedDistance) {if( !leftFrontOverEdge && !rightFrontOverEdge) rotatedTargetPos += dummyTransform.forward * (distance - adjustedDistance) * Time.deltaTime * 10;}
			}
				
				Vector3 newchange = rotatedTargetPos - targetPos;
				
				if(!movedOverEdge) newchange += Physics.gravity.y * Vector3.up*Time.deltaTime * 0.1f;
				
				character.Move(newchange);	//Move the character!
			

			
			//Turn the character to facing the start point.
			dummyTransform.LookAt(new Vector3(startPoint.position.x, dummyTransform.position.y, startPoint.position.z));
				
				 
				
		// Set the car to the dummy transforms.
		Place_Car();
		float lerpy = ((distance - minDistance) / (maxDistance - minDistance));
		if(prevLerper != lerper)
		{
		Play_Windup_Sound();
		}
		prevLerper = lerper;
		// Calculate the winup progress.
		lerper = Mathf.Lerp(0, 1,lerpy);
	
		
		// Adjust the camera height.
		carCam.targetHeight = Mathf.Lerp(carCam.targetHeight, cameraHeightCurve.Evaluate(lerper), Time.deltaTime * 2.5f);
		
	
		// Adjust the car windup time.
		carCam.distance = Mathf.Lerp(carCam.distance, cameraWidthCurve.Evaluate(lerper), Time.deltaTime * 2.5f);
		
		// Sets the actual windup time of the car itself.
		car.windupTime = Mathf.Lerp(0, car.MAX_WINDUP_TIME, lerpy);
	}

	// Draw the dotted line.
	void Draw_Dotted_Line()
	{
	
		// Calculate the distance between the start point and the car pivot position.
		float distance = Vector3.Distance(startPoint.position, transform.parent.position + transform.parent.forward*1.4f);
		
		// Check to see if we have to draw the line and draw it if necessary. If we don't have to draw it, disable the line renderer.
		
		float compare;

		if(selectedCar == 1) compare	= car.MAX_WINDUP_TIME/30.0f;
		else compare = car.MAX_WINDUP_TIME/35.0f;
		
		if (car.windupTime <= compare)
		{
			lr.renderer.enabled = false;
			
			
			return;
		}else{
		
			lr.enabled = true;
		
			
			if(selectedCar == 1)lr.SetPosition(0, dummyTransform2.position + transform.forward*1.4f);
			else lr.SetPosition(0, dummyTransform2.position + transform.forward*1.4f);
			lr.SetPosition(1, startPoint.position);
		
		
			lr.material.mainTextureScale = new Vector3 (2.0f * distance, 1.0f);
			lr.material.mainTextureOffset = new Vector2(Time.time, 0.0f);
		}
	}
	
	// Manage the UI feedback elements such as the "Pullback" and the "Release" signs.
	void Manage_UI()
	{
		// Here we manage the 'pullback'.
		if (car.windupTime > car.MAX_WINDUP_TIME / 5 && pullbackSign) {
			pullbackSign = false;
			var pb = FindObjectOfType(typeof(Pullback_Sign)) as Pullback_Sign;
			if (pb != null) pb.Move_Away();
		}
		
		// Bring the "Release" sign in after a while.
		if (!pullbackSign && car.windupTime > car.MAX_WINDUP_TIME * 0.7f) {
			
			var rs = FindObjectOfType(typeof(Release_Sign)) as Release_Sign;
			if (rs != null) rs.Move_In();
		}
	}
	
	// Update the camera.
	void Update_Camera()
	{
	}
	
	// Does platform specific input handling.
	void Desktop_Update()
	{
		
		if (!Camera.main)return;
		
		if (doingPullZoneCheck) return;
		
		if (Input.GetMouseButtonDown(0)) {
			
			// Init variables.
			RaycastHit hit;
			foreach(Collider c in parentTransform.GetComponentsInChildren<Collider>()){
				
				if (c.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100)) {

					// Reset the winduptime.
						y = 0;
				
					// We are now winding up.
						GameGlobals.Instance.isWindingUp = true;
					
						prevLerper = 0f;
					}
				}
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			Start_Racing();
	
		}
}

	void Start_Racing()
	{
		// If winduptime is smaller than a tenth of the maximum winduptime, reset the windup.
		if (car.windupTime < car.MAX_WINDUP_TIME/10) {
			
			car.windupTime = 0;
			GameGlobals.Instance.isWindingUp = false;
			
 			distance = 0;
 			
			return;
		}
		
		// Destroy the dummy transform object.
		if (dummyTransform != null) DestroyImmediate(dummyTransform.gameObject);
		
		// We are no longer winding up.
		GameGlobals.Instance.isWindingUp = false;
		
		// Remove a "Windup Power" from the players inventory.
		car.spring_Powers--;
		
		var rs = FindObjectOfType(typeof(Release_Sign)) as Release_Sign;
		if (rs != null) rs.Move_Out();
		var sg = FindObjectOfType(typeof(SpawnGhosts)) as SpawnGhosts;
		if (sg != null) sg.DoSpawn();
		
		
		// Disable the kinematic on the parent part of the car.
		transform.parent.rigidbody.isKinematic = false;
		
		// Start the "Race" by starting the timer.
		IngameUIManager.Instance.timerStarted = true;
		
		// Enable the car behaviour.
		car.enabled = true;
		// Start the race.
		car.Start_Race();
	
		
		audio.Stop();
				carNeedsPullzoneCheck = true;

		StartCoroutine(Ease_Into_Distance());
		DontGoThroughThings script2 = parentTransform.GetComponent<DontGoThroughThings>();
		script2.enabled = true;
	}
	
	// Ease into the third person view distance and height.
	IEnumerator Ease_Into_Distance()
	{
		// Wait 1 frame.
		yield return null;
		
		carCam.smooth				= true;
		// Store the current cam distance and height.
		float currentDist			= carCam.distance;
		float currentHeight		= carCam.targetHeight;
		
		// Lerp the distances and height.
		for (float i = 0.0f; i < 1.0f; i+= Time.deltaTime)
		{
			startPoint.position		=	Vector3.Lerp(startPoint.position, car.transform.position, i);
			carCam.distance			=	Mathf.Lerp(currentDist, racecamTargetDistance, i);
			carCam.targetHeight		=	Mathf.Lerp(currentHeight, racecamTargetHeight, i);
			yield return null;
		}
		
		// Reset the car cams lookat target.
		carCam.lookTarget = car.transform;
		carCam.targetHeight			=	racecamTargetHeight;
		carCam.distance				=	racecamTargetDistance;
		
	}
	
	// Plays the windup sounds accumulatively
	void Play_Windup_Sound()
	{
		if(audio.isPlaying) return;
		if(car.windupTime < car.MAX_WINDUP_TIME * 0.25f) audio.clip = windup4;
		else if(car.windupTime < car.MAX_WINDUP_TIME / 3f) audio.clip = windup3;
		else if(car.windupTime < car.MAX_WINDUP_TIME * 0.50f) audio.clip = windup2;
		else audio.clip = windup1;
		audio.Play();
	}
		private float prevLerper;

	
	
	public 		Texture2D			pullbackHand;
	
		public Texture2D release_Sign;
	public 		Texture2D			pullbackMouse1;
	public 		Texture2D			pullbackMouse2;
	
	private Texture2D pullbackMouse;
	
	private		Texture2D			shownArrowLeft;
	public		Texture2D			arrowLeft;
	public		Texture2D			arrowLeftOff;
	private		Texture2D			shownArrowRight;
	public		Texture2D			arrowRight;
	public		Texture2D			arrowRightOff;
	
	private		Texture2D			shownTapLeft;
	public		Texture2D			tapLeft;
	public		Texture2D			tapLeftOff;
	private		Texture2D			shownTapRight;
	public		Texture2D			tapRight;
	public		Texture2D			tapRightOff;
	
	private		Texture2D			shownTiltLeft;
	public		Texture2D			tiltLeft;
		private		Texture2D			shownTiltRight;
	public		Texture2D			tiltRight;
	
	private		bool				showReleaseSign;
	private		float				scale;
	
		private		bool				hasShownHelp			= false;
	private		Transform			finger_Transform;
	
	private		float				ySize					= 0.0f;
	private		float				xSize					= 0.0f;
	
	void OnGUI()
	{
		
		if(finger_Transform == null || Camera.main == null) return;
	
		if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android){
			if(showSteering){
				GUI.DrawTexture( new Rect(15, Screen.height/2f, xSize*2.527f/5, ySize*1.823f*2/5), shownArrowLeft);
				GUI.DrawTexture( new Rect(Screen.width-xSize*2.527f/5-15, Screen.height/2f, xSize*2.527f/5, ySize*1.823f*2/5), shownArrowRight);
			}
			if(!showReleaseSign)GUI.DrawTexture( new Rect(Screen.width/2f - (xSize)/2, Screen.height/2f + finger_Transform.position.y, xSize, ySize), pullbackMouse);
		}else{
			if(showSteering){
			if(Globals.controls == "Tilt"){
				GUI.DrawTexture( new Rect(15, Screen.height/2f, xSize*2.527f/5, ySize*1.823f*2/5), shownTiltLeft);
				GUI.DrawTexture( new Rect(Screen.width-xSize*2.527f/5-15, Screen.height/2f, xSize*2.527f/5, ySize*1.823f*2/5), shownTiltRight);
			}else{
				GUI.DrawTexture( new Rect(15, Screen.height/2f, xSize*2.527f/5, ySize*1.823f*2/5), shownTapLeft);
				GUI.DrawTexture( new Rect(Screen.width-xSize*2.527f/5-15, Screen.height/2f, xSize*2.527f/5, ySize*1.823f*2/5), shownTapRight);
			}
		}
			if(!showReleaseSign)GUI.DrawTexture( new Rect(Screen.width/2f - (xSize)/2, Screen.height/2f + finger_Transform.position.y, xSize, ySize), pullbackHand);
		}
		
	}
	
	
	// Helper for the player to find out how to wind up the car
	IEnumerator Show_Help() {
		if(hasShownHelp) yield break;
		hasShownHelp = true;
		ySize = Screen.height/2f;
		if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android){
			xSize = pullbackMouse1.width * (ySize/pullbackMouse1.height);}else{
			xSize = pullbackHand.width * (ySize/pullbackHand.height);
			}
		if (finger_Transform == null) {
			finger_Transform = new GameObject("Finger_Helper").transform;
		}
		
		finger_Transform.position = Vector3.zero;
		
		bool fingering		= true;
						
		Hashtable ht = new Hashtable();
			ht.Add("y", ySize*0.1f);
			ht.Add("time", 1.0f);
			ht.Add("easeType", iTween.EaseType.easeOutExpo);
			ht.Add("name", "Finger");
							
		// Animate the finger.
		while(fingering)
		{
		
			
			
			
			pullbackMouse	= pullbackMouse2;		
			finger_Transform.position = Vector3.zero;
			
			
			ht["y"] 		= 	ySize*0.4f;		// The distance.
			
			ht["time"]		= 	1.0f;			// The duration.
			ht["easeType"]	= 	iTween.EaseType.easeInOutCubic;
			
			// Move down
			iTween.MoveTo(finger_Transform.gameObject, ht);
			float timer				= 0.0f;
			while(timer < 1.05f) {
						
					
				if(timer > 0.20f && timer < 0.95f) pullbackMouse = pullbackMouse2;
				else pullbackMouse = pullbackMouse1;
				
				
				if(lerper > 0.5f || GameGlobals.Instance.isRacing) {
					fingering = false;
					break;
				}
				
				timer += Time.deltaTime;
				yield return null;
			}
			
			
		}
		
		iTween.Stop(finger_Transform.gameObject);
		
		ht["y"] = finger_Transform.position.y + ySize;		// The distance.
		ht["time"]		= 2.5f;
		ht["easeType"] 				= iTween.EaseType.easeOutExpo;
		
		iTween.MoveTo(finger_Transform.gameObject, ht);
		
		yield break;
	}
	
	
	}
