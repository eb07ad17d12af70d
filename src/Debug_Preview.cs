/*
 * Debug button that calls PlayerPreview.instance.StartMove when clicked; if the object has no
 * Button, Start logs the error instead of throwing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Debug_Preview : MonoBehaviour {

    private Button debugButton;

    void Start () {
        try {
            debugButton = GetComponent<Button>();
            debugButton.onClick.AddListener(onClick);
        } catch (System.Exception e) {
            Debug.LogError("e = " + e);
        }
	}

    void Update() {

    }

    private void onClick() {
        PlayerPreview.instance.StartMove();
    }
}
