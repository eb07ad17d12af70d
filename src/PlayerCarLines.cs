/*
 * Holds the reference points for the car's guide lines and hides the 45-degree line object on
 * Awake.
 */
using UnityEngine;

public class PlayerCarLines : MonoBehaviour {
    //前后车轴
    public Transform nBackStart;
    public Transform nBackEnd;
    //正前方
    public Transform nFrontStart;
    public Transform nFrontEnd;
    //45度锁入线
    public Transform nAngle45;

    void Awake() {
        nAngle45.gameObject.SetActive(false);
    }
}
