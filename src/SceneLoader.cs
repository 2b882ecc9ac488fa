/*
 * Draws an on-screen IMGUI box with Next and Back buttons that step through build scenes by index.
 * Both directions wrap around and skip scene 0.
 */
using UnityEngine.SceneManagement;

public class SceneLoader : UnityEngine.MonoBehaviour {

    public SceneLoader() {
    }

    void OnGUI() {
        // Positions are measured from the bottom of the screen, so the panel stays in the
        // lower-left corner at any resolution.
        UnityEngine.GUI.Box(new UnityEngine.Rect(10,UnityEngine.Screen.height - 100,100,90), "Change Scene");
        if(UnityEngine.GUI.Button(new UnityEngine.Rect(20,UnityEngine.Screen.height - 70,80,20), "Next")) LoadNextScene();
        if(UnityEngine.GUI.Button(new UnityEngine.Rect(20,UnityEngine.Screen.height - 40,80,20), "Back")) LoadPreScene();
    }

    private void LoadPreScene(){
        int index = UnityEngine.Application.loadedLevel - 1;
        // Back from scene 1 wraps to the last scene, levelCount - 1, because index 0 is treated as
        // out of range.
        if(index < 1) index = UnityEngine.Application.levelCount - 1;
        UnityEngine.Application.LoadLevel(index);
    }
    private void LoadNextScene(){
        int index = UnityEngine.Application.loadedLevel + 1;
        // Next from the last scene wraps to 1, not 0, so these buttons never reach scene 0.
        if(index >= UnityEngine.Application.levelCount) index = 1;
        UnityEngine.Application.LoadLevel(index);
    }
}
