/*
 * Shows a loading message and loads the scene at build index 1 when the click handler runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour {

    public Text splashText;
    private bool isLoading = false;

    // Start is called before the first frame update
    void Start() {
        
    }

    public void OnClickStart() {
        // The flag ignores repeat clicks so a second load never starts.
        if (isLoading)
            return;
            
        splashText.text = "LOADING...";
        isLoading = true;
        
        SceneManager.LoadScene(1);
    }

}
