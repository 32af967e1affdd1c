using UnityEngine;

public class Menu : MonoBehaviour {
	public GameObject player;
	public GameObject water;
	public GameObject cam;
	public Transform camMenuFocus;
	public GameObject menuPanel;
	private bool started;
	private float startTime;
	
	public AudioSource menuMusic;
	public AudioSource gameMusic;
	public float audioBlend;
	
	public AudioClip taDa;
	
	// Start is called before the first frame update
	void Start() {
		// The short delay lets other Start methods run first, such as the CameraFollower reading
		// its offset before the camera is moved.
		Invoke("initGame", .01f);
	}

	void initGame() {
		player.SetActive(false);
		water.SetActive(false);
		menuPanel.SetActive(true);
		
		cam.transform.position = camMenuFocus.position;
		// A zero lerp speed holds the camera on the menu view until StartGame.
		cam.GetComponent<CameraFollower>().lerpSpeed = 0f;
		
		menuMusic.volume = .3f;
		gameMusic.volume = 0f;
	}
	
	public void StartGame() {
		player.SetActive(true);
		water.SetActive(true);
		menuPanel.SetActive(false);
		
		cam.GetComponent<CameraFollower>().lerpSpeed = .025f;
		started = true;
		startTime = Time.time;
		
		menuMusic.PlayOneShot(taDa);
	}

	// Update is called once per frame
	void Update() {
		// move camera
		if (started) {
			// The zoom runs from the moment the game started, whatever time was spent on the menu.
			cam.GetComponent<Camera>().orthographicSize = Mathf.Lerp(8, 2, .6f * (Time.time - startTime));

			if (menuMusic.volume > 0f) {
				menuMusic.volume -= Time.deltaTime * audioBlend;
			}

			// Game music rises until it reaches about 0.05, while menu music fades out at the same
			// rate.
			if (gameMusic.volume < .05f) {
				gameMusic.volume += Time.deltaTime * audioBlend;
			}
		}
	}
}
