using UnityEngine;
using UnityEngine.UI;

public class timer : MonoBehaviour {

    public SplashScreenCam splashcam;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {
        // Milliseconds left; 125000 shows as 2:05.
        var timeLeft = splashcam.gameLength - splashcam.gamePlayTimer.ElapsedMilliseconds;
        int min = (int)((timeLeft / 1000) / 60);
        int sec = (int)((timeLeft / 1000) % 60);
        GetComponent<Text>().text = min + ":" + sec.ToString("00");
    }
}
