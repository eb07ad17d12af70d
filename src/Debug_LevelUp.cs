/*
 * Debug button that asks GameUIManager for a level-up on click; GameUIManager ignores the request
 * unless the game state is Playing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Debug_LevelUp : MonoBehaviour {

    void Start () {
        try {
            Button bt = GetComponent<Button>();
            bt.onClick.AddListener(onClick);
        } catch (System.Exception e) {
            Debug.LogError("e = " + e);
        }
	}

    void Update() {

    }

    private void onClick() {
        GameUIManager.instance.OnLevelUp();
    }
}
