/*
 * Steers a Unity camera from two remote inputs: JSON messages over a websocket and OSC messages.
 * The websocket handler runs apart from the main thread and stores the latest parsed packet in
 * static fields under a lock. VikiLogic, called from LateUpdate, reads that packet, updates the
 * rotation, altitude and translation values and sets movement targets. positionLogic then eases
 * the camera toward those targets and sends its pose back over OSC. Start must run first: it
 * records the camera's starting pose, reads the OSC target IP and starts both servers.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using System.Linq;
using System.Globalization;

using SimpleJSON;

using WebSocketSharp;
using WebSocketSharp.Server;

using UnityEngine.UI;

using System.Security.Cryptography.X509Certificates;

namespace ViKiPlugIn
{
	[HelpURL("https://viki.example/api/")]
	public class VikiUnity : MonoBehaviour
	{

		#region SocketServer

		/// <summary>
		/// A handler is created per websocket connection, but all of them write the same static
		/// packet, so the latest message from any client replaces the one before.
		/// </summary>
		public class VikiSession : WebSocketBehavior
		{
			protected override void OnMessage(MessageEventArgs e)
			{
				lock (parseLock)
				{
					dataNew = true;
			
					if (waitToParse == false)
					{
						// Parsing is skipped while waitToParse is set, so a "map", "user" or "request"
						// message stays in packet until VikiLogic handles it on the main thread and
						// clears the flag; later packets in between are dropped.
						packet = JSON.Parse(e.Data);
				
						// Other types, such as "fly" or "setting", are not held, so the next
						// message can replace them before VikiLogic reads them.
						if ((packet["t"] == "map")||(packet["t"] == "user")||(packet["t"] == "request"))
						{
							UnityEngine.Debug.Log("Map or User or Request receieved");
	                        waitToParse = true;
					
						}

					}
				}
			}
		}

		private static string response = string.Empty;
		private static string ip = "127.0.0.1";
		private static int port = 9080;

		private static bool websocketsOpen = false;
		private static bool websocketsEvent = false;

		private static string browserSent = string.Empty;

		/// <summary>
		/// Set for every incoming message, even one that is dropped. VikiLogic clears it and
		/// restarts the idle timer.
		/// </summary>
		private static bool dataNew = false;

		/// <summary>
		/// Starts as an empty object, so packet["t"] is null until the first message arrives.
		/// </summary>
		private static JSONNode packet = JSON.Parse("{}");

		private static bool waitToParse = false;

		// Held while a packet is stored or handled, so that packet and the flags always go together.
		private static readonly object parseLock = new object();

		#endregion





		#region Segmentation

		public GameObject Camera;
		public GameObject Scene_Origin;

		public GameObject Debug_Text;

		//Logo
		public Texture VikiOff;
		public Texture VikiOn;

		public RawImage logo;

		// Camera settings
		[Header("Camera Reset Settings")]
        [Tooltip("Should the camera reset each time a new user gets control?")]
        public bool resetForNewUsers = false;
        //Track elapsed time
        float resetTimer = 0.0f;
        [Tooltip("Should the camera reset after a period of no user input? eg. 30 seconds?")]
        public bool resetAfterTime = true;
        [Tooltip("How long should the system wait before resetting the camera? eg. 30 seconds")]
        public float targetTime = 30.0f;
        /// <summary>
        /// Angles in degrees from the latest full packet. VikiLogic combines them into the target
        /// rotation.
        /// </summary>
        public float yaw = 0.0f;
		public float pitch = 0.0f;
		public float roll = 0.0f;

		public float xTranslate = 0.0f;
		public float yTranslate = 0.0f;

		public bool clientDrawing = false;

		public float modPitch = 0.0f;
		/// <summary>
		/// Yaw offset added to yaw. OSC type 1 messages, "setting" packets and roll while drawing
		/// add to it; map moves set it to zero.
		/// </summary>
		public float bankCumlative = 0.0f;

		//OSC Options
		public OSC osc;

		//Altitude Slider Settings
		[Header("Altitude Slider Settings")]
		public float minAltitude = 16.0f;
		public float maxAltitude = 250.0f;

		bool newAltitudeIn = false;

		//Map Area Settings
		[Header("Map Area Settings")]
		public bool drawTableBlueFrame = true;
		/// <summary>
		/// Size of the mapped area in local units: x runs from -width/2 to width/2, z from 0 to
		/// height.
		/// </summary>
		public int tableWidth = 1000;
		public int tableHeight = 1000;

		//Scale and speeds
		[Header("Scale and Speed Settings")]
		public float scaleValues = 100.0f;
		public float bankScale = 20.0f;
		public float camRotSpeed = 1.7f;
		public float camMoveSpeed = 0.5f;
		/// <summary>
		/// Distance from a target at which an eased move counts as finished.
		/// </summary>
		public float positionThreshold = 10.0f;

		float timeCount = 0.0f;
		float originBank = 0.0f;

		//modes
		bool resettingCam = false;

		//used for remote motion
		public float motionDelta = 0.01f;
		public float motionDeltaSpeed = 5.0f;

		//Dynamic Settings
		[Header("Dynamic Real-time Values")]
		public string msgType = "fly";

		public Vector3 newLocationInput = new Vector3(0, 0, 0);
		public Vector3 newAltitudeInput = new Vector3(0, 0, 0);

		public Vector3 newMovementIn = new Vector3(0, 0, 0);

		/// <summary>
		/// While set, VikiLogic leaves the rotation alone and positionLogic moves and turns the
		/// camera toward newLocationInput.
		/// </summary>
		bool newPositionIn = false;
		bool newRotationIn = false;

		Quaternion qFinal = Quaternion.Euler(0, 0.1f, 0);

		/// <summary>
		/// Indexed by the number that follows "viki_" in a scanned QR code.
		/// </summary>
		public List<GameObject> scanLocations = new List<GameObject>();

		#endregion

		/// <summary>
		/// A vertical step added to the camera height each frame, not an absolute height; 0 means
		/// no change.
		/// </summary>
		float altitude = 0.0f;

		public int frameRate = 60;

		public VikiOperationModes VikiOperationModes;

		Vector3 originCamLocation = new Vector3(0, 0, 0);
		Quaternion originCamRotation = Quaternion.Euler(0, 0, 0);

		/// <summary>
		/// Allows a single idle reset until new data arrives.
		/// </summary>
		bool canReset = true;

		/// <summary>
		/// Points from the camera toward its current target. Zero means no target.
		/// </summary>
		Vector3 lookDirection = new Vector3(0, 0, 0);

		WebSocketServer socketServer;

		void Start ()
		{

			// Targets are in local space, so the starting pose is stored in local space as well.
			originCamLocation = Camera.GetComponent<Camera>().transform.localPosition;
			originCamRotation = Camera.GetComponent<Camera>().transform.localRotation;

			// Restored once a reset move arrives.
			originBank = bankCumlative;

			modPitch = 0.0f;

			StartCoroutine(changeFramerate());

			string outIp = "127.0.0.1";

			//Loads the Settings from the "settings.txt" that resides in the Unity data directory
			try
			{
				string path = "settings.txt";
				
				//Read the text from directly from the txt file
				StreamReader reader = new StreamReader(Application.dataPath +"/"+ path);
				string text = reader.ReadToEnd();
				reader.Close();		

				// Only the first line of the file is used, as the OSC target IP, without the carriage
				// return of a Windows line ending. If the file is missing, the IP falls back to 127.0.0.1.
				string[] lines = text.Split('\n');

				print(lines[0]);

				outIp = lines[0].TrimEnd('\r');
			}
			catch (Exception e)
			{
				Debug.Log("No File");
                Debug.Log(e);
            }

			//Starts the OSC connection
			osc.outIP = outIp;
			osc.startOSC();

			// Type 0 position messages from OSC go through the same mapping as websocket "map"
			// packets.
			osc.SetAddressHandler("/unitypos", OnReceiveXYZ);

			// Starts the target at the camera's position, so no move happens before the first
			// input.
			newLocationInput = Camera.GetComponent<Camera>().transform.localPosition;

			// Listens on every interface on port 9080 at the path /vikisession. The ip field is not
			// used here.
			socketServer = new WebSocketServer(port);

			socketServer.AddWebSocketService<VikiSession>("/vikisession");
			
			socketServer.Start();
		}

		// Stops the websocket server with the component, so its port is free for the next start.
		void OnDestroy()
		{
			if (socketServer != null) socketServer.Stop();
		}

		// This is an OSC Address Handler method
		void OnReceiveXYZ(OscMessage message)
		{
			Debug.Log(message); // message is a type OscMessage

			// The first float picks the kind: 0 moves to a point, 1 adds to the bank, 2 sets the
			// altitude step.
			float type = message.GetFloat(0);

			if (type == 0)
			{ 
				float id = message.GetFloat(1);
				float tag = message.GetFloat(2);

				float xPos = message.GetFloat(3);
				float yPos = message.GetFloat(4);

				float stageWidth = message.GetFloat(5);
				float stageHeight = message.GetFloat(6);

				// Example: stage width 800, xPos 400, table width 1000 gives 500 - 500 = 0, the
				// centre. z is flipped: yPos 0 gives z = 1000, yPos at the stage height gives 0.
				// tableWidth / 2 is integer division.
				newLocationInput.x = map(Math.Abs(xPos), 0, stageWidth, 0, tableWidth) - (tableWidth / 2);
				newLocationInput.y = Camera.GetComponent<Camera>().transform.localPosition.y;
				newLocationInput.z = tableHeight - map(Math.Abs(yPos), 0, stageHeight, 0, tableHeight);

				lookDirection = (newLocationInput) - Camera.GetComponent<Camera>().transform.localPosition;

				newPositionIn = true;

				bankCumlative = 0.0f;
				Debug.Log(newLocationInput);
			}


			if (type == 1)
			{
				newRotationIn = true;
				float rot = message.GetFloat(1);

				bankCumlative += rot;
			}

			if (type == 2)
			{
				// Stays in effect until another value arrives; a full websocket packet also
				// replaces it.
				altitude = message.GetFloat(1);
			}
			
		}

		/// <summary>
		/// Linear remap from the range a1..a2 to b1..b2, e.g. map(0.25, 0, 1, 0, 1000) = 250. Equal
		/// a1 and a2 divide by zero.
		/// </summary>
		float map(float s, float a1, float a2, float b1, float b2)
		{
			return b1 + (s - a1) * (b2 - b1) / (a2 - a1);
		}

		/// <summary>
		/// Draws the same rectangle that map and OnReceiveXYZ use for targets, in the table's own
		/// frame.
		/// </summary>
		void OnDrawGizmos()
		{
			float originWidth = tableWidth;
			float originHeight = tableHeight;

			Transform table = Scene_Origin.transform;

			if (table != null)
			{
				if (drawTableBlueFrame)
				{
					Gizmos.color = Color.blue;

					Vector3 a1 = table.position + table.TransformDirection(new Vector3(-originWidth / 2, 0, 0));
					Vector3 a2 = table.position + table.TransformDirection(new Vector3(-originWidth / 2, 0, originHeight));

					Vector3 b1 = table.position + table.TransformDirection(new Vector3(originWidth / 2, 0, originHeight));
					Vector3 b2 = table.position + table.TransformDirection(new Vector3(originWidth / 2, 0, 0));

					Gizmos.DrawLine(a1, a2);
					Gizmos.DrawLine(a2, b1);
					Gizmos.DrawLine(b1, b2);
					Gizmos.DrawLine(b2, a1);
				}
			}
		}

		/// <summary>
		/// Waits one second before setting the frame rate. vSyncCount must be 0, because Unity
		/// ignores targetFrameRate while vsync is on.
		/// </summary>
		IEnumerator changeFramerate()
		{
			yield return new WaitForSeconds(1);

			//Set VSync to run application at maximum speed
			QualitySettings.vSyncCount = 0;
			Application.targetFrameRate = frameRate;
		}

		/// <summary>
		/// Runs once a frame. It handles the idle reset, applies any new packet, builds the target
		/// rotation, sets the altitude target and moves the camera by the translation values.
		/// </summary>
		void VikiLogic()
		{
			resetTimer += Time.deltaTime;

			if (resetAfterTime && resetTimer >= targetTime)
			{
				if (canReset)
				{

					resetTimer = 0.0f;

					//Reset

					Debug.Log("Reset View");

					newLocationInput = originCamLocation;
					lookDirection = (newLocationInput) - Camera.GetComponent<Camera>().transform.localPosition;
					// Only the rotation snaps back; positionLogic eases the position back to the
					// start.
					Camera.GetComponent<Camera>().transform.localRotation = originCamRotation;

					newPositionIn = true;

					resettingCam = true;

					yaw = 0.0f;
					pitch = 0.0f;
					roll = 0.0f;

					canReset = false;
				}
			}

			// The lock covers the whole block, so the handler cannot change packet or waitToParse
			// while it is read here.
			lock (parseLock)
			if (dataNew == true)
			{

				//Reset Timer
				resetTimer = 0.0f;
				canReset = true;

				if (websocketsOpen == false)
				{
					websocketsOpen = true;

					//switch on logo
					logo.texture = VikiOn;

					Debug_Text.GetComponent<Text>().text = "ViKi Connected!" + browserSent;
				}

				dataNew = false;

				if (packet["t"] != null)
				{
					msgType = packet["t"];

					// All eight fields must be present. Otherwise the previous values stay, so a
					// "map" packet without them keeps the last rotation and translation.
					if ((packet["t"] != null)&&(packet["a"] != null)&&(packet["x"] != null)&&(packet["xt"] != null)&&(packet["yt"] != null) &&(packet["y"] != null) && (packet["z"] != null) && (packet["d"] != null))
					{
				
						roll = packet["x"].AsFloat;
						pitch = packet["y"].AsFloat;
						yaw = packet["z"].AsFloat;

						altitude = packet["a"].AsFloat;	
					
						xTranslate = packet["xt"].AsFloat;
						yTranslate = packet["yt"].AsFloat;
						clientDrawing = packet["d"].AsBool;
					}

					if (packet["t"] == "request")
					{
						Debug.Log("New Request");

						if (packet["t"] != null)
						{
							bool qr = packet["qr"].AsBool;

							if (qr)
							{
								string qrCode = packet["qrCode"];

								Debug.Log("QR found:" + packet["qrCode"]);

								// The header "viki_" plus at least one more character. Example:
								// "viki_3" splits into "viki" and "3", and scanLocations[3] is
								// used if the list has more than 3 entries.
								if (qrCode.Length > 5)
								{
									string header = qrCode.Substring(0, 5);

									if (header == "viki_")
									{

										Debug.Log("Found ViKi code header:"+header);

										string[] parts = qrCode.Split('_');

										int codeIndex;

										if (parts.Length > 1 && Int32.TryParse(parts[1], out codeIndex) && codeIndex >= 0 && scanLocations.Count > codeIndex)
										{
											Debug.Log("Code #:" + parts[1]);

											newLocationInput = scanLocations[codeIndex].transform.localPosition;

											lookDirection = newLocationInput - Camera.GetComponent<Camera>().transform.localPosition;

											newPositionIn = true;

											resettingCam = false;

										}
									}
								}
							}
						}

						// Frees the VikiSession handler to parse again. Without this, every later message
						// would be skipped.
						waitToParse = false;
					}

					if (packet["t"] == "setting")
					{
						
						newRotationIn = true;
						// Subtracted, while OSC type 1 messages add, so the two sources turn in
						// opposite directions.
						float rot = packet["r"];

						bankCumlative -= rot;
						
					}

					if (packet["t"] == "user")
					{
						Debug.Log("New User now in control!!!!");
						// Lets the handler parse again, as in the "request" branch.
						waitToParse = false;

						if (resetForNewUsers)
						{
							//Reset
							newLocationInput = originCamLocation;
							lookDirection = newLocationInput - Camera.GetComponent<Camera>().transform.localPosition;
							newPositionIn = true;
							resettingCam = true;
						}

					}
					
					if (packet["t"] == "map")
					{

						print("=======================");
						print("ViKi MAP!!!!");
						print(browserSent);
						print("=======================");

						float nx = packet["xt"].AsFloat;
						float ny = packet["yt"].AsFloat;

						// nx and ny are expected in 0..1 and go through the same mapping as OSC
						// positions: nx 0.5 gives x 0.
						newLocationInput.x = map(nx, 0, 1, 0, tableWidth) - (tableWidth / 2);
						newLocationInput.y = Camera.GetComponent<Camera>().transform.localPosition.y;
						newLocationInput.z = tableHeight - map(ny, 0, 1, 0, tableHeight);

						lookDirection = (newLocationInput) - Camera.GetComponent<Camera>().transform.localPosition;

						newPositionIn = true;

						bankCumlative = 0.0f;

						waitToParse = false;
					}
				}
			}
			
			// Full pitch unless fly mode with drawing below changes it.
			modPitch = pitch;

			if (clientDrawing == true)
			{

				// Drawing in fly mode with no altitude step turns pitch into forward speed. Pitch
				// 10 gives yTranslate -20 + 90 = 70, so 0.7 units per frame at scale 100, while
				// the camera tilts by only 10 / 3. Roll 20 with bankScale 20 adds 1 degree of bank
				// per frame.
				if (altitude == 0)
				{
					if (msgType == "fly")
					{
						float modTilt = (pitch * 2.0f);
						yTranslate = (-modTilt) + 90;

						modPitch = (pitch / 3.0f);

						xTranslate = 0;
					}

					bankCumlative -= (roll / bankScale);

				}
			}

			Quaternion qRotation = Quaternion.Euler(-modPitch, -yaw - bankCumlative, -roll);

			Quaternion currentRot = Camera.transform.localRotation;

			Vector3 vectorA = currentRot.ToEulerAngles();
			Vector3 vectorB = qRotation.ToEulerAngles();

			float totalAngle = Vector3.Angle(vectorA, vectorB);

			// With a target, the remote rotation is applied relative to the heading toward it.
			if (lookDirection != Vector3.zero)
			{
				qFinal = Quaternion.LookRotation(lookDirection) * qRotation;
			}
			else
			{
				qFinal = qRotation;
			}

			// Eases toward qFinal at a rate scaled by frame time, only while no move is in
			// progress.
			if (newPositionIn == false)
			{

				Camera.transform.localRotation = Quaternion.Slerp(currentRot, qFinal, motionDeltaSpeed * Time.smoothDeltaTime);

				newRotationIn = false;

			}

			if (altitude != 0)
			{
				newAltitudeIn = true;

				newAltitudeInput.x = Camera.GetComponent<Camera>().transform.localPosition.x;
				newAltitudeInput.z = Camera.GetComponent<Camera>().transform.localPosition.z;

				// Example: height 100 with altitude 5 gives 105. Targets outside the open range
				// min..max are rejected, and the previous target stays.
				float altTarget = Camera.GetComponent<Camera>().transform.localPosition.y + altitude;

				if ((altTarget > minAltitude) && (altTarget < maxAltitude))
				{
					newAltitudeInput.y = altTarget;
				}
			}
			else
			{
				newAltitudeIn = false;
			}

			//treat Viki as an F16 plane

			Vector3 rotatedForward = new Vector3(0, 0, 0);

			if (xTranslate != 0)
			{
				rotatedForward.x = xTranslate / scaleValues;
			}

			if (yTranslate != 0)
			{
				rotatedForward.z = yTranslate / scaleValues;
			}

			// Turns the step into the camera's frame. In fly mode it is then flattened onto the
			// horizontal, so pitching does not climb or dive.
			rotatedForward = Camera.transform.localRotation * rotatedForward;

			if (msgType == "fly")
			{
				rotatedForward = Vector3.ProjectOnPlane(rotatedForward, new Vector3(0, 1, 0));
			}

			Vector3 originalPosition = Camera.GetComponent<Camera>().transform.localPosition;

			originalPosition += rotatedForward;

			// Applied directly each frame with no frame-time factor, so the speed depends on the
			// frame rate.
			Camera.GetComponent<Camera>().transform.localPosition = originalPosition;
		}

		void FixedUpdate()
		{

		}

		// Update is called once per frame
		void Update ()
		{
		}

		/// <summary>
		/// VikiLogic sets targets before positionLogic moves toward them in the same frame.
		/// </summary>
		void LateUpdate()
		{
			VikiLogic();
			positionLogic();	
		}

		void positionLogic()
		{
			float cameraMotionSpeed = camMoveSpeed;
			float rotSpeed = camRotSpeed;

			if (newAltitudeIn)
			{
				// A Lerp factor of deltaTime times speed covers a fixed share of the remaining gap
				// each frame, so the approach slows as the camera nears the target.
				Camera.GetComponent<Camera>().transform.localPosition = Vector3.Lerp(Camera.GetComponent<Camera>().transform.localPosition, newAltitudeInput, Time.deltaTime * cameraMotionSpeed);
			}

			if (newPositionIn)
			{

				float modDif = Vector3.Distance(newLocationInput, Camera.GetComponent<Camera>().transform.localPosition);

				if (modDif > positionThreshold)
				{
					Camera.GetComponent<Camera>().transform.localPosition = Vector3.Lerp(Camera.GetComponent<Camera>().transform.localPosition, newLocationInput, Time.deltaTime * cameraMotionSpeed);
					Camera.GetComponent<Camera>().transform.localRotation = Quaternion.Slerp(Camera.GetComponent<Camera>().transform.localRotation, Quaternion.LookRotation(lookDirection), Time.deltaTime * rotSpeed);

					// Sends "x,z,yaw" with invariant culture, so decimals use a dot whatever the
					// system locale.
					string theMsg = Camera.GetComponent<Camera>().transform.localPosition.x.ToString(CultureInfo.InvariantCulture) + "," + Camera.GetComponent<Camera>().transform.localPosition.z.ToString(CultureInfo.InvariantCulture) + "," + Camera.GetComponent<Camera>().transform.localEulerAngles.y.ToString(CultureInfo.InvariantCulture);
					OscMessage message = OSC.StringToOscMessage(theMsg);
					osc.Send(message);
				}
				else
				{

					// At the end of a reset the bank is restored, and lookDirection is cleared so
					// VikiLogic uses the remote rotation alone.
					if (resettingCam == true)
					{

						resettingCam = false;
						bankCumlative = originBank;
						lookDirection = Vector3.zero;

					}

					newPositionIn = false;
				}
			}
		}
	}
}
