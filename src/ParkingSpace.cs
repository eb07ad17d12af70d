/*
 * Decides when the player's car is parked. Five trigger zones report enter and exit by index. The
 * space is complete when zone 0 is occupied, zones 1–4 are empty, and the car's yaw is within 90
 * degrees of the space's yaw plus 90. While playing, staying complete for 2 seconds raises a
 * level-up and restarts the timer. The last instance to run Awake is the one the zones call.
 */
using UnityEngine;

public class ParkingSpace : MonoBehaviour {

    bool[] _Parking = new bool[5];

    bool _ParkingComplete;//停车结束
    float _ParkingProgress;

    float _SpaceAngle;

    static ParkingSpace _instance;
    public static ParkingSpace instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        _SpaceAngle = transform.eulerAngles.y;
        // With a space yaw of 300 this gives 390, which wraps to 30.
        _SpaceAngle += 90f;
        if (_SpaceAngle >= 360f)
        {
            _SpaceAngle -= 360f;
        }
    }

    public void triggerEnter(int index)
    {
        _Parking[index] = true;        
        // Completion is only rechecked on trigger events, so turning the car inside the zones
        // without any enter or exit leaves it unchanged.
        _ParkingComplete = isParkingComplete();     
    }

    public void triggerExit(int index)
    {
        _Parking[index] = false;
        _ParkingComplete = isParkingComplete();    
    }

    public bool isParkingComplete()
    {
        if (!_Parking[0])
        {
            return false;
        }

        for (int i = 1; i < 5; i++)
        {
            if (_Parking[i])
            {
                return false;
            }
        }

        float angleY = Player.Instance().PlayerCar.transform.eulerAngles.y;      
        // DeltaAngle takes the shortest difference, so a car yaw of 350 against 30 counts as 40
        // and passes.
        if (Mathf.Abs(Mathf.DeltaAngle(angleY, _SpaceAngle)) > 90f)
        {
            return false;
        }

        return true;
    }

    void Update()
    {
        if (GameStateManager.instance.gameState != GameStateManager.GameState.Playing)
        {
            return;
        }

        if (_ParkingComplete)
        {
            _ParkingProgress += Time.deltaTime;
        }
        else
        {
            // Any break resets the count, so the 2 seconds must be continuous.
            _ParkingProgress = 0f;
        }
        if (_ParkingProgress >= 2f)
        {
            GameUIManager.instance.OnLevelUp();
            // The reset stops the level-up from firing again on every following frame.
            _ParkingProgress = 0f;

            XQDebug.logWarn("过关");
        }
    }
}
