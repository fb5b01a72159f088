/*
 * Draws an immediate-mode button on each GUI pass; clicking it loads GameScene.
 */
using UnityEngine;

public class BeginButton : MonoBehaviour {
    void OnGUI()
    {
        if(GUI.Button(new Rect(200, 200, 300, 300), "Start Game"))
        {
            Application.LoadLevel("GameScene");
        }
    }
}
