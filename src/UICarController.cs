/*
 * Moves a UI car every physics step from a speed and a steering angle that is clamped to ±35
 * degrees, and turns the two front wheel images to match the steering. The body rotates by an
 * angle derived from speed and steering about a local pivot offset by (±W1, -L2), which traces a
 * turning arc. Speeds within ±0.001 are snapped to zero and leave the car still.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICarController : MonoBehaviour {

    public Image mBody;
    public Image mWheel_FL;
    public Image mWheel_FR;
    public Image mWheel_BL;
    public Image mWheel_BR;

    private float _Speed;
    public float speed
    {
        get
        {
            return _Speed;
        }
        set
        {
            _Speed = value;
        }
    }
    private float _Turn;

    public const float TURN_MAX = 35f;

    public float turn
    {
        get
        {
            return _Turn;
        }
        set
        {

            float tmpTurn = value;

            // For example, setting 50 stores 35, and setting -40 stores -35.
            if (tmpTurn > TURN_MAX)
            {
                tmpTurn = TURN_MAX;
            }
            else if (tmpTurn < -TURN_MAX)
            {
                tmpTurn = -TURN_MAX;
            }

            _Turn = tmpTurn;
        }
    }


    // Use this for initialization
    void Start()
    {
    }
	
    void Update()
    {
        if (_Speed < 0.001f && _Speed > -0.001f)
        {
            _Speed = 0f;

            return;
        }
    }

    void FixedUpdate()
    {
        updateCarBody();   
        updateWheels();
    }

    void updateCarBody()
    {
        // Speeds between -0.001 and 0.001 are treated as stopped and snapped to 0.
        if (_Speed < 0.001f && _Speed > -0.001f)
        {
            _Speed = 0f;

            return;
        }

        //参考某模拟器进行车辆的姿态计算
        float scale = 1.0f;
        float W0 = 38 / 100f; //前后轮间距
        float W1 = W0 * 0.5f;
        float L1 = 0.32f * scale; //左前轮到重心距离
        float L2 = 0.26f * scale; //右前轮到重心距离

        //计算车辆的姿态
        float sin = Mathf.Sin(_Turn * Mathf.Deg2Rad);
        float cos = Mathf.Cos(_Turn * Mathf.Deg2Rad);
        // For example, speed 0.1 at turn 30 gives atan(0.05 / 0.58), about 4.9 degrees per
        // FixedUpdate; a negative speed flips the sign of the rotation.
        float theta = Mathf.Atan(_Speed * sin / (L1 + L2));
        theta *= Mathf.Rad2Deg;

        //根据车辆的姿态计算物体在场景中的位置及旋转角度
        if (_Speed > 0)
        {
            //小车向上运动
            transform.Translate(0, _Speed * cos, 0);

            if (_Turn > 0)
            {
                // Translate and Rotate default to local space, so moving to the pivot, rotating
                // and moving back rotates the car about the local point (-W1, -L2); negative turns
                // use the mirrored pivot (W1, -L2).
                transform.Translate(-W1, -L2, 0);
                transform.Rotate(0, 0, theta);
                transform.Translate(W1, L2, 0);
            }
            else if (_Turn < 0)
            {
                transform.Translate(W1, -L2, 0);
                transform.Rotate(0, 0, theta);
                transform.Translate(-W1, L2, 0);
            }
        }
        else if (_Speed < 0)
        {
            //小车向下运动
            if (_Turn > 0)
            {
                transform.Translate(-W1, -L2, 0);
                transform.Rotate(0, 0, theta);
                transform.Translate(W1, L2, 0);
            }
            else if (_Turn < 0)
            {
                transform.Translate(W1, -L2, 0);
                transform.Rotate(0, 0, theta);
                transform.Translate(-W1, L2, 0);
            }

            // In reverse, the rotation happens before the move, the opposite order to the forward
            // branch.
            transform.Translate(0, _Speed * cos, 0);
        }
    }

    void updateWheels()
    {
        //重置车轮旋转角度
		mWheel_FL.transform.localRotation = Quaternion.identity;
		mWheel_FR.transform.localRotation = Quaternion.identity;

        // The wheels are reset to identity first so that the steering rotation does not build up
        // from frame to frame.
        mWheel_FL.transform.Rotate(0, 0, _Turn);
		mWheel_FR.transform.Rotate(0, 0, _Turn);
    }
}
